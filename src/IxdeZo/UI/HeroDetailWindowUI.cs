// First-commit code opens this window (MeltWindowUI, SkillWindowUI, StrengthenPopup, UpgradeWindowUI) and no file held
// it: the hero's power, level, attribute points and bag size, the equipment and fashion it wears (an equipment opens
// EquipDetailPopup, which takes it off), the jewels in the bag (a jewel goes into a free socket of the worn equipment:
// JewelBaseInfo.EquipJewel), and the calls HeroInfo offers for attribute points and the bag's size.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// RefreshUI rebuilds every label and the three icon lists from the current hero and the jewel
    /// bag. The buttons only call HeroInfo, and the screen redraws when one of the "Data" keys in
    /// EventHandler arrives.
    /// </summary>
    public class HeroDetailWindowUI : MMUIBaseWindow
    {
        private UILabel label_name;
        private UILabel label_level;
        private UILabel label_power;
        private UILabel label_leftAttri;
        private UILabel label_attri;
        private UILabel label_bagCap;
        private Transform equipList;
        private Transform fashionList;
        private Transform jewelList;
        private GameObject btn_recom;
        private GameObject btn_confirm;
        private GameObject btn_enlargeBag;
        private GameObject btn_close;

        /// <summary>
        /// Set in the inspector. equipPrefab needs EquipItemUI and a "label_name" child,
        /// fashionPrefab needs FashionItemUI, and jewelPrefab needs RewardJewelItemUI.
        /// </summary>
        [SerializeField]
        private GameObject equipPrefab;
        [SerializeField]
        private GameObject fashionPrefab;
        [SerializeField]
        private GameObject jewelPrefab;

        public override void LoadContent()
        {
            base.LoadContent();
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_level = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_level");
            label_power = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
            label_leftAttri = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_leftAttri");
            label_attri = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_attri");
            label_bagCap = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_bagCap");
            equipList = MMUIHelper.FindDeepChild(gameObject, "equipList");
            fashionList = MMUIHelper.FindDeepChild(gameObject, "fashionList");
            jewelList = MMUIHelper.FindDeepChild(gameObject, "jewelList");
            btn_recom = MMUIHelper.FindDeepChild(gameObject, "btn_recom").gameObject;
            btn_confirm = MMUIHelper.FindDeepChild(gameObject, "btn_confirm").gameObject;
            btn_enlargeBag = MMUIHelper.FindDeepChild(gameObject, "btn_enlargeBag").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        /// <summary>
        /// btn_add_&lt;attribute&gt; spends a free point on that attribute, btn_recom spreads them the recommended way,
        /// btn_confirm keeps them; btn_enlargeBag pays the diamonds the bag's size costs.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            // One button per FLAttri member, found by "btn_add_" plus the member's name. The
            // window needs a child for every member of the enum.
            foreach (FLAttri attri in System.Enum.GetValues(typeof(FLAttri)))
            {
                FLAttri thisAttri = attri;
                UIEventListener.Get(MMUIHelper.FindDeepChild(gameObject, "btn_add_" + attri).gameObject).onClick = (GameObject button) =>
                {
                    // The label redraws once the "AddAttri" message reaches EventHandler.
                    User.Me.CurHero.AddAttri(thisAttri);
                };
            }
            UIEventListener.Get(btn_recom).onClick = (GameObject button) =>
            {
                User.Me.CurHero.RecomAddAttri();
            };
            UIEventListener.Get(btn_confirm).onClick = (GameObject button) =>
            {
                User.Me.CurHero.ConfirmUnsavedAttri();
            };
            UIEventListener.Get(btn_enlargeBag).onClick = (GameObject button) =>
            {
                // The cost is read at the index of the current bag size, so a size of 40 reads
                // entry 40. The table needs an entry for every size the bag can reach. Too few
                // diamonds shows the lack message and stops.
                if (User.Me.CurHero.Diamond < Singleton<CommonData>.Instance.EnlargeBagCost[(int)User.Me.CurHero.BagCapacity])
                {
                    RewardHelper.ShowLack(UsedItemType.Diamond);
                    return;
                }
                User.Me.CurHero.EnlargeBagCap();
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("HeroDetailWindow");
            };
            // RemoveListener builds a new delegate from the same method and target. Such delegates
            // compare equal, so it removes the one added here.
            Singleton<MessageManager>.Instance.AddListener(new MessageDelegate(EventHandler), "Data");
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        public override void OnDestroy()
        {
            Singleton<MessageManager>.Instance.RemoveListener(new MessageDelegate(EventHandler), "Data");
            base.OnDestroy();
        }

        public void EventHandler(string key, Hashtable hash)
        {
            // Only these keys redraw the window, and only while it is active.
            if (gameObject.activeSelf && (key == "ChangeEquip" || key == "ChangeFashion" || key == "AddAttri" || key == "RecomAddAttri"
                || key == "ConfirmUnsavedAttri" || key == "EnlargeBagCap"))
            {
                RefreshUI();
            }
        }

        private void RefreshUI()
        {
            HeroInfo hero = User.Me.CurHero;
            label_name.text = hero.UserHeroName;
            label_level.text = "Lv" + hero.RoleLevel;
            label_power.text = hero.TotalPower.ToString();
            label_leftAttri.text = hero.LeftAttribute.ToString();
            // Each attribute adds "name +value" and a newline, so the text ends with a newline.
            // Values come from UnSavedAttribute, so points added but not confirmed already show.
            label_attri.text = string.Empty;
            foreach (FLAttri attri in System.Enum.GetValues(typeof(FLAttri)))
            {
                label_attri.text += AttributeUIUtil.GetFLAttriString(attri) + " +" + hero.UnSavedAttribute.GetAttriValue(attri).ToString("0") + "\n";
            }
            label_bagCap.text = hero.BagCapacity.ToString();

            MMUIHelper.DestroyAllChildren(equipList);
            foreach (var pair in hero.EquipedList)
            {
                // Empty slots are skipped, so only worn equipment gets an icon.
                if (pair.Value == null)
                {
                    continue;
                }
                GameObject equipItem = GameObject.Instantiate(equipPrefab) as GameObject;
                // A slot gives names like "equip_Weapon".
                equipItem.name = "equip_" + pair.Key;
                equipItem.transform.SetParent(equipList);
                // The icon opens EquipDetailPopup on click with no "FromWindow", so take-off is
                // offered there.
                equipItem.GetComponent<EquipItemUI>().SetEquipItemInfo(pair.Value);
                MMUIHelper.FindDeepChild<UILabel>(equipItem, "label_name").text = pair.Value.LocalName;
            }
            MMUIHelper.DestroyAllChildren(fashionList);
            foreach (var pair in hero.BodyFashionList)
            {
                if (pair.Value == null)
                {
                    continue;
                }
                GameObject fashionItem = GameObject.Instantiate(fashionPrefab) as GameObject;
                fashionItem.name = "fashion_" + pair.Key;
                fashionItem.transform.SetParent(fashionList);
                fashionItem.GetComponent<FashionItemUI>().SetFashionItemInfo(pair.Value);
            }
            MMUIHelper.DestroyAllChildren(jewelList);
            foreach (var pair in Singleton<JewelManager>.Instance.JewelsBag)
            {
                // Jewels with a count of zero or less are not listed.
                if ((int)pair.Value <= 0)
                {
                    continue;
                }
                // Every key in the bag must exist in AllJewelList, or the indexer throws.
                JewelBaseInfo jewel = Singleton<JewelManager>.Instance.AllJewelList[pair.Key];
                GameObject jewelItem = GameObject.Instantiate(jewelPrefab) as GameObject;
                jewelItem.name = "jewel_" + pair.Key;
                jewelItem.transform.SetParent(jewelList);
                jewelItem.GetComponent<RewardJewelItemUI>().SetThisRewardInfo(new CommonRewardData(CommonRewardType.Jewel, jewel, pair.Value));
                RewardHelper.AddButtonEvent(jewelItem);
                // Because onClick is assigned with =, a click runs EquipJewel and no earlier
                // onClick handler on this object.
                UIEventListener.Get(jewelItem).onClick = (GameObject button) =>
                {
                    EquipJewel(jewel);
                };
            }
        }

        /// <summary>
        /// The jewel leaves the bag for the first free socket of the worn equipment that takes it (a super jewel only a
        /// weapon without one, as EquipInfo.IsJewelAvailable counts them).
        /// </summary>
        private void EquipJewel(JewelBaseInfo jewel)
        {
            // Walks the worn slots in EquipedList order, and the first slot that fits takes the
            // jewel.
            foreach (var pair in User.Me.CurHero.EquipedList)
            {
                // Skips a slot that is empty, that has no free socket count, or, for a super
                // jewel, that is not the weapon or already holds one.
                if (pair.Value == null || pair.Value.HasAvailableJewelNum == 0
                    || (jewel.ThisJewelType == JewelType.Super && (pair.Key != EquipPos.Weapon || pair.Value.HasContainSuperJewel)))
                {
                    continue;
                }
                // Looks for a free socket in JewelManager.EquipJewelDic for this position. The
                // first null socket gets the jewel.
                foreach (var socket in Singleton<JewelManager>.Instance.EquipJewelDic[pair.Key])
                {
                    if (socket.Value == null)
                    {
                        // The bag count drops first: 3 becomes 2, and at 1 it becomes 0, so the
                        // RefreshUI below drops the icon.
                        Singleton<JewelManager>.Instance.JewelsBag[jewel.Id] = (int)Singleton<JewelManager>.Instance.JewelsBag[jewel.Id] - 1;
                        jewel.EquipJewel(pair.Key, socket.Key);
                        Singleton<JewelManager>.Instance.SaveJewelList();
                        Singleton<MessageManager>.Instance.CastEvent("TotalPower", "Jewel");
                        RefreshUI();
                        // One jewel goes in per click. If no slot or socket fits, nothing changes
                        // and no message is shown.
                        return;
                    }
                }
            }
        }
    }
}
