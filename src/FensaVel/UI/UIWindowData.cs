// The game's UI window table row (LocalData.UIWindowDataList): which prefab a window name opens and how.
using System;

namespace FensaVel.UI
{
    [Serializable]
    public class UIWindowData
    {
        /// <summary>The name OpenWindow/CloseWindow use.</summary>
        public string WindowKeyName;
        /// <summary>The window prefab's asset name in the "ui" bundle.</summary>
        public string AssetName;
        public UIWindowType WindowType;
        /// <summary>Preloaded while the main scene loads (UIResourcesPreload).</summary>
        public bool IsAutoLoad;
        /// <summary>A popup that a tap on its "mask" closes.</summary>
        public bool EnableSpaceClose;
    }
}
