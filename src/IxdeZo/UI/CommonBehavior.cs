// A plain component that windows put on an object of their own to run coroutines that outlive the window being hidden.
using UnityEngine;

namespace IxdeZo.UI
{
    public class CommonBehavior : MonoBehaviour
    {
    }
}
