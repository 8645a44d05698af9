/*
 * After Init, preloads every auto-load window prefab except "LoadingPopup", one per frame, and
 * reports progress through the given callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FensaVel;
using FensaVel.UI;

//预加载资源工具类
public class UIResourcesPreload: MonoSingleton<UIResourcesPreload>
{
    Action<float> _loadProgressAction;

	// Use this for initialization
	void Start () 
    {

	}

    public void Init(Action<float> onLoadProgress)
    {
        _loadProgressAction = onLoadProgress;
        ResourcesGetHelper.Init();
        StartCoroutine(Load());
    }

    IEnumerator Load()
    {
        int curCount = 0;
        int totalCount = 0;

        List<MMUIWindowInfo> loadList = new List<MMUIWindowInfo>();

        foreach (var item in Singleton<MMUIManager>.Instance.AllUIWindowInfo.Values)
        {
            if (item.IsAutoLoad && item.AssetName != "LoadingPopup")
            {
                totalCount++;
                loadList.Add(item);
            }
        }

        foreach (var windowInfo in loadList)
        {
            windowInfo.LoadAssetPrefab();
            curCount++;
            if (_loadProgressAction != null)
            {
                // Progress is the loaded fraction: with 4 windows it reports 0.25, 0.5, 0.75 and
                // 1. With none, the loop never runs and no progress is reported.
                _loadProgressAction(curCount / (float)totalCount);
            }
            yield return null;

           
        }
    }
}
