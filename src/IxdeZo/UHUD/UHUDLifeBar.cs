// The life bars over the stage roles, with the dark overlay shown while the hero is down.
using UnityEngine;

namespace IxdeZo.UHUD
{
    public class UHUDLifeBar : MonoSingleton<UHUDLifeBar>
    {
        public bool IsDark { get; private set; }

        public void SetDark()
        {
            IsDark = true;
        }

        public void RemoveDark()
        {
            IsDark = false;
        }
    }
}
