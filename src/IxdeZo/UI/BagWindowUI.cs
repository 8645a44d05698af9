// First-commit code opens this window (the fixed menu's btn_bag, MeltWindowUI's back button) and no file held it: the
// bag's equipment and items, the hero's gold and melt value. An equipment opens EquipDetailPopup; an item is sold
// (SellItemPopup), used (ItemManager.UseItem, a box through SellItemPopup or the choose popups) or traced to its source
// (ItemFromDetailPopup).
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Draws the current hero's bag from User.Me.CurHero and redraws it whenever the hero's data
    /// changes. LoadContent finds the labels, lists and buttons that OnInitialize wires up.
    /// OnInitialize also subscribes EventHandler to the "Data" channel, and OnDestroy unsubscribes
    /// it. RefreshUI runs on every opening and on matching messages. It empties both lists and
    /// clones one row per bag equipment and per item held. Each item row's buttons lead to selling,
    /// to UseItem or to the item's source.
    /// </summary>
    public class BagWindowUI : MMUIBaseWindow
    {
        private UILabel label_gold;
        private UILabel label_meltValue;
        private UILabel label_bagNum;
        private Transform equipList;
        private Transform itemList;
        private GameObject btn_melt;
        private GameObject btn_close;

        [SerializeField]
        private GameObject equipPrefab;
        [SerializeField]
        private GameObject itemPrefab;

        public override void LoadContent()
        {
            base.LoadContent();
            label_gold = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_gold");
            label_meltValue = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_meltValue");
            label_bagNum = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_bagNum");
            equipList = MMUIHelper.FindDeepChild(gameObject, "equipList");
            itemList = MMUIHelper.FindDeepChild(gameObject, "itemList");
            btn_melt = MMUIHelper.FindDeepChild(gameObject, "btn_melt").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_melt).onClick = (GameObject button) =>
            {
                // The key/value pairs tell MeltWindow to show its Melt page and that it was opened
                // from the bag.
                MMUIManager.Instance.OpenWindow("MeltWindow", MMUIHelper.Hash("SelectPage", "Melt", "From", "Bag"));
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("BagWindow");
            };
            // The listener is added once here and stays until OnDestroy, so it remains registered
            // while the window is closed.
            Singleton<MessageManager>.Instance.AddListener(new MessageDelegate(EventHandler), "Data");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        public override void OnDestroy()
        {
            // The new MessageDelegate is built over the same method and instance as the one added
            // in OnInitialize, which is what lets it match for removal.
            Singleton<MessageManager>.Instance.RemoveListener(new MessageDelegate(EventHandler), "Data");
            base.OnDestroy();
        }

        /// <summary>
        /// While open, the bag follows the hero's gold, melt value, items and equipment.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            // A hidden window skips the redraw, because OnWindowOpen redraws anyway. Keys other
            // than these five are ignored.
            if (gameObject.activeSelf && (key == "Gold" || key == "Melt" || key == "ItemChange" || key == "GetEquip" || key == "ChangeEquip"))
            {
                RefreshUI();
            }
        }

        private void RefreshUI()
        {
            HeroInfo hero = User.Me.CurHero;
            // Gold goes through an int cast before display, so it always shows as a whole number.
            label_gold.text = ((int)hero.Gold).ToString();
            label_meltValue.text = hero.MeltValue.ToString();
            // Counts only bag equipment against capacity, e.g. 12 pieces and a capacity of 50 show
            // "12/50"; items are not counted.
            label_bagNum.text = hero.BagEquipList.Count + "/" + hero.BagCapacity;

            // Both lists are emptied before cloning, so a redraw replaces the rows instead of
            // appending to them.
            MMUIHelper.DestroyAllChildren(equipList);
            for (int i = 0; i < hero.BagEquipList.Count; i++)
            {
                GameObject equipItem = GameObject.Instantiate(equipPrefab) as GameObject;
                // Equipment rows are named by list index, while item rows are named by item ID.
                equipItem.name = "equip_" + i;
                equipItem.transform.SetParent(equipList);
                equipItem.GetComponent<EquipItemUI>().SetEquipItemInfo(hero.BagEquipList[i]);
                MMUIHelper.FindDeepChild<UILabel>(equipItem, "label_name").text = hero.BagEquipList[i].LocalName;
            }

            MMUIHelper.DestroyAllChildren(itemList);
            foreach (KeyValuePair<ItemInfo, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt> pair in hero.ItemInfoList)
            {
                // Entries with a count of zero or less stay in ItemInfoList but get no row.
                if ((int)pair.Value <= 0)
                {
                    continue;
                }
                // The item is a local declared inside the loop, so the sell, use and source
                // handlers of each row act on that row's item.
                ItemInfo item = pair.Key;
                GameObject itemRow = GameObject.Instantiate(itemPrefab) as GameObject;
                itemRow.name = "item_" + item.ID;
                itemRow.transform.SetParent(itemList);
                // The row draws the item together with its held count as an item-type reward.
                itemRow.GetComponent<RewardItemUI>().SetThisRewardInfo(new CommonRewardData(CommonRewardType.Item, item, (int)pair.Value));
                UIEventListener.Get(MMUIHelper.FindDeepChild(itemRow, "btn_sell").gameObject).onClick = (GameObject button) =>
                {
                    MMUIManager.Instance.OpenWindow("SellItemPopup", MMUIHelper.Hash("CurSelect", "Sale", "ItemInfo", item));
                };
                UIEventListener.Get(MMUIHelper.FindDeepChild(itemRow, "btn_use").gameObject).onClick = (GameObject button) =>
                {
                    UseItem(item);
                };
                UIEventListener.Get(MMUIHelper.FindDeepChild(itemRow, "btn_from").gameObject).onClick = (GameObject button) =>
                {
                    MMUIManager.Instance.OpenWindow("ItemFromDetailPopup", MMUIHelper.Hash("ItemInfo", item));
                };
            }
        }

        /// <summary>
        /// Boxes open in SellItemPopup's use mode (random and jewel boxes) or in the choose popups; other items are used
        /// through ItemManager.UseItem.
        /// </summary>
        private void UseItem(ItemInfo item)
        {
            if (item.ThisItemType == ItemType.RandomBox || item.ThisItemType == ItemType.JewelBox)
            {
                MMUIManager.Instance.OpenWindow("SellItemPopup", MMUIHelper.Hash("CurSelect", "Use", "ItemInfo", item));
            }
            else if (item.ThisItemType == ItemType.Normal)
            {
                Singleton<ItemManager>.Instance.UseItem(item);
            }
            else
            {
                // Every type besides the two box types and Normal goes to the choose-reward flow.
                RewardHelper.ShowChooseReward(item);
            }
        }
    }
}
