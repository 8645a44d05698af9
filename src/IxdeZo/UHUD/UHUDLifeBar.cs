// The life bars over the stage roles, with the dark overlay a fight can leave over them.
using UnityEngine;

namespace IxdeZo.UHUD
{
    public class UHUDLifeBar : MonoSingleton<UHUDLifeBar>
    {
        /// <summary>
        /// Takes the dark overlay off the life bars. Nothing is drawn here, so there is no overlay to hide.
        /// </summary>
        public void RemoveDark()
        {
        }
    }
}
