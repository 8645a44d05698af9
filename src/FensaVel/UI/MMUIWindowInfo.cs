// The game's runtime record of one UI window: its table row, its loaded prefab and its live instance.
using IxdeZo.AB;
using UnityEngine;

namespace FensaVel.UI
{
    public class MMUIWindowInfo
    {
        public string WindowKeyName { get; private set; }
        public string AssetName { get; private set; }
        public UIWindowType WindowType { get; private set; }
        public bool IsAutoLoad { get; private set; }
        public bool EnableSpaceClose { get; private set; }

        /// <summary>The window prefab, once LoadAssetPrefab has run.</summary>
        public GameObject AssetPrefab { get; private set; }

        /// <summary>The window made from the prefab under the UI root, or null before the first open.</summary>
        public MMUIBaseWindow Window { get; set; }

        /// <summary>The window exists and is shown.</summary>
        public bool IsActived
        {
            get { return Window != null && Window.gameObject.activeSelf; }
        }

        public MMUIWindowInfo(UIWindowData data)
        {
            WindowKeyName = data.WindowKeyName;
            AssetName = data.AssetName;
            WindowType = data.WindowType;
            IsAutoLoad = data.IsAutoLoad;
            EnableSpaceClose = data.EnableSpaceClose;
        }

        /// <summary>Loads the prefab named AssetName from the "ui" bundle once and keeps it.</summary>
        public GameObject LoadAssetPrefab()
        {
            if (AssetPrefab == null)
            {
                AssetPrefab = AssetBundleManager.Instance.GetAssetBundle("ui").LoadAsset<GameObject>(AssetName);
                if (AssetPrefab == null)
                {
                    Debug.LogError("UI prefab not found: " + AssetName);
                }
            }
            return AssetPrefab;
        }
    }
}
