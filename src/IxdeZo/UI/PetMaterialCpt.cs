// The colour variant a pet model is shown in: the child "color_<n>" of the model is shown, the other colour children hidden.
using UnityEngine;

namespace IxdeZo.UI
{
    public class PetMaterialCpt : MonoBehaviour
    {
        public int CurrentColor { get; private set; }

        public void SetMaterial(int colorType)
        {
            CurrentColor = colorType;
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform child = transform.GetChild(i);
                if (child.name.StartsWith("color_"))
                {
                    child.gameObject.SetActive(child.name == "color_" + colorType);
                }
            }
        }
    }
}
