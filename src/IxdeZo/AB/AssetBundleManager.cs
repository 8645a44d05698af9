// The game's asset bundle access: the update check at start, then the bundles ("lua", "localdata", "ui") opened on first use.
using System.Collections.Generic;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.AB
{
    public class AssetBundleManager : Singleton<AssetBundleManager>
    {
        private Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

        /// <summary>The data bundle: the "localdata" and "unidata" prefabs.</summary>
        public AssetBundle AssetBundleData
        {
            get { return GetAssetBundle("localdata"); }
        }

        /// <summary>
        /// Checks for newer bundles and reports through ConfigUpdateEvent: "StartCheck" now, then,
        /// the next frame, "NoUpdate" (the game has no remote bundle source, so the bundles it
        /// ships are the current ones), which lets the game go on.
        /// </summary>
        public void UpdateAssetBundle()
        {
            Singleton<ConfigUpdateEvent>.Instance.InvokeUpdateStateChange("StartCheck", null);
            TimeHelper.StartDelayAction(() =>
            {
                Singleton<ConfigUpdateEvent>.Instance.InvokeUpdateStateChange("NoUpdate", null);
            }, 0f);
        }

        /// <summary>The bundle named bundleName, opened once from the shipped bundles and kept; null if there is none.</summary>
        public AssetBundle GetAssetBundle(string bundleName)
        {
            AssetBundle bundle;
            if (!bundles.TryGetValue(bundleName, out bundle) || bundle == null)
            {
                bundle = AssetBundle.LoadFromFile(Application.streamingAssetsPath + "/AssetBundles/" + bundleName);
                bundles[bundleName] = bundle;
            }
            return bundle;
        }
    }
}
