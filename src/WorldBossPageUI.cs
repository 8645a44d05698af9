/*
 * Runs the world store page inside the store window. It lays out one item widget per store entry,
 * shows the refresh price and the player's courage essence count, and reacts to messages so the
 * page stays current. Awake caches widgets, wires the back, currency and refresh buttons, and
 * subscribes EventHandler to "Data" messages; OnDestroy removes that subscription. A full store
 * refresh rebuilds the items through GenerateItems. Currency changes and purchases only redraw the
 * existing items through RefreshItems, which relies on the theList built by the last
 * GenerateItems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo;
using IxdeZo.Data;
using IxdeZo.UI;
using FensaVel.UI;

public class WorldBossPageUI: MonoBehaviour
{
	private GameObject btn_back;
	private UILabel label_guildCoin;
	private GameObject btn_guildCoin;
	private Transform content;
	private UILabel label_refreshPrice;
	private GameObject btn_refresh;

    /// <summary>
    /// Prefab cloned once per store entry; it must carry WorldStoreItemUI, which GenerateItems and
    /// RefreshItems call.
    /// </summary>
    public GameObject StoreItem;

    List<WorldStoreItemUI> theList = new List<WorldStoreItemUI>();

    public void Register(string type)
    {
        MessageManager.Instance.AddListener(EventHandler, type);
    }

    public void Obsolete()
    {
    }
    public void EventHandler(string key, Hashtable hash)
    {
        // Messages are dropped while the page is inactive or the store window is closed; nothing
        // queues them.
        if (gameObject.activeSelf && MMUIManager.Instance.IsWindowOpen("StoreWindow"))
        {
            if (key == "RefreshWorldStore")
            {
                RefreshLabel();
                GenerateItems();
            }
            if (key == "CourageEssence" || key == "SoldWorldStoreItem")
            {
                RefreshLabel();
                RefreshItems();
            }
        }
    }

	void Awake()
	{
		LoadContent();
		UIEventListener.Get(btn_back).onClick = (go) =>
		{
			FensaVel.UI.MMUIManager.Instance.CloseWindow("StoreWindow");
			// A null or empty source key falls back to the castle window. A set key is reopened
			// once and then cleared, so the next back press defaults again.
			if (IxdeZo.UI.StoreWindowUI.sourceWindowKey == null || IxdeZo.UI.StoreWindowUI.sourceWindowKey == string.Empty)
			{
				FensaVel.UI.MMUIManager.Instance.OpenWindow("CastleWindow");
			}
			else
			{
				FensaVel.UI.MMUIManager.Instance.OpenWindow(IxdeZo.UI.StoreWindowUI.sourceWindowKey);
				IxdeZo.UI.StoreWindowUI.sourceWindowKey = string.Empty;
			}
		};
		UIEventListener.Get(btn_guildCoin).onClick = (go) =>
		{
			 IxdeZo.Data.WorldBossManager.Instance.OpenBaseWindow();
		};
        
		Register("Data");

		UIEventListener.Get(btn_refresh).onClick = RefreshStore;
	}

	void OnDestroy()
	{
		MessageManager.Instance.RemoveListener(EventHandler, "Data");
	}

	private void LoadContent()
	{
		btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
		label_guildCoin = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_guildCoin");
		content = MMUIHelper.FindDeepChild(gameObject, "content");
		label_refreshPrice = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_refreshPrice");
		btn_refresh = MMUIHelper.FindDeepChild(gameObject, "btn_refresh").gameObject;
		btn_guildCoin = MMUIHelper.FindDeepChild(gameObject, "btn_guildCoin").gameObject;
	}

	public void RefreshUI()
	{
		GenerateItems();
		RefreshLabel();
	}

	void RefreshStore(GameObject btn)
	{
        WorldStoreManager.Instance.RefreshStore();
	
	}

	public void RefreshLabel()
	{
		// A price of 0 shows a localized text instead of the number 0.
		if(WorldStoreManager.Instance.WorldRefreshPrice==0)
		{
			label_refreshPrice.text=LocalizationHelper.FormatString("LOCAL_TEXT_CS_114");
		}else
		{
			label_refreshPrice.text = WorldStoreManager.Instance.WorldRefreshPrice.ToString();
		}
	
		label_guildCoin.text=WorldBossManager.Instance.MyCourageEssenceNumber.ToString();

	}

    public void GenerateItems()
    {
        // Old item widgets are destroyed, the scroll view reset and theList emptied before
        // rebuilding, so RefreshItems never touches destroyed items.
        MMUIHelper.DestroyAllChildren(content);
        content.GetComponent<UIScrollView>().ResetPosition();
        theList.Clear();
        for (int i = 0; i < WorldStoreManager.Instance.AllWorldStoreInfo.Count; i++)
        {
            Vector3 start = new Vector3(-230, 97, 0);
            GameObject instance = (GameObject)GameObject.Instantiate(StoreItem);
            instance.transform.parent = content;
            instance.transform.localScale = Vector3.one;
            // Store entries are read by key i + 1, so the collection is expected to hold keys 1 to
            // Count.
            instance.GetComponent<WorldStoreItemUI>().SetStoreItem(WorldStoreManager.Instance.AllWorldStoreInfo[i+1]);
            // Items fill two rows column by column: i = 0 sits at (-230, 97), i = 1 at (-230,
            // -218), i = 2 at (-10, 97) and i = 3 at (-10, -218).
            instance.transform.localPosition = start + new Vector3(220 * (int)(i / 2), -315 * (int)(i % 2), 0);
            theList.Add(instance.GetComponent<WorldStoreItemUI>());
        }
    }

    public void RefreshItems()
    {
        if (theList.Count != 0)
        {
            theList.ForEach(t =>
                {
                    t.RefreshUI();
                });
        }
    }
}
