// Stand-in for Wellavia's DragModel: the background that turns the model shown on it when dragged (the Player has no drag input, so it only holds the model).
using UnityEngine;

namespace Wellavia
{
    public class DragModel : MonoBehaviour
    {
        public GameObject DragedModel;
    }
}
