/*
 * Shows a detail popup for a single CommonRewardData: a name, an "owned" or bonus line, a
 * description, and an icon cloned from one of seven prefab templates. LoadContent looks up the
 * labels and the icon container. OnWindowOpen then takes the reward from the open arguments and
 * passes it through SetThisCommonReawrd into RefreshUI. RefreshUI switches on RewardType to fill
 * the three labels from the reward itself or from the owning manager. It clones the matching
 * template under the container and hands the same reward to the clone's ActivityRewardItemUI.
 * LoadContent must have run before any refresh, or the label and container fields are still null.
 */
using System;
using System.Collections;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;
using Random = UnityEngine.Random;

namespace IxdeZo.UI
{
    public class EDCommonTipsPopup : MMUIBaseWindow
    {
        #region 属性

        /// <summary>
        /// Parent for the cloned reward icon; RefreshUI empties it first, so one refresh leaves
        /// exactly one icon under it.
        /// </summary>
        private Transform rewarditem;

        private UILabel label_name;

        private UILabel label_ownNum;

        private UILabel label_describe;

        private CommonRewardData thisCommonReward;

        /// <summary>
        /// Icon template shared by the Diamond, Gold, CourageEssence, GuildGold, Honour and Melten
        /// cases.
        /// </summary>
        [SerializeField] private GameObject common;

        /// <summary>
        /// Icon template for the Item case; the switch's local variable named item hides this
        /// field, so that case reaches it as this.item.
        /// </summary>
        [SerializeField] private GameObject item;

        /// <summary>
        /// Icon template for the Equip case.
        /// </summary>
        [SerializeField] private GameObject equip;

        /// <summary>
        /// Icon template shared by Fashion and FashionReward.
        /// </summary>
        [SerializeField] private GameObject fashion;

        /// <summary>
        /// Icon template shared by Genius and GeniusFrag.
        /// </summary>
        [SerializeField] private GameObject genius;

        /// <summary>
        /// Icon template shared by Pet and PetFrag.
        /// </summary>
        [SerializeField] private GameObject pet;

        /// <summary>
        /// Icon template for the Jewel case.
        /// </summary>
        [SerializeField] private GameObject jewel;

        #endregion

        #region 方法

        /// <summary>
        /// Must run before RefreshUI, which writes to these labels and to rewarditem without any
        /// null check.
        /// </summary>
        public override void LoadContent()
        {
            rewarditem = MMUIHelper.FindDeepChild(gameObject, "rewarditem");
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            label_ownNum = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_ownNum");
            label_describe = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_describe");
        }


        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // The caller must put a CommonRewardData under "ThisReward". A value of another type
            // makes the cast throw. A missing key gives null, and RefreshUI then fails when it
            // reads RewardType.
            thisCommonReward = (CommonRewardData) hash["ThisReward"];
            SetThisCommonReawrd(thisCommonReward);
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
        }

        /// <summary>
        /// Public so the same open popup can be pointed at another reward; it stores the reward and
        /// rebuilds the view at once.
        /// </summary>
        public void SetThisCommonReawrd(CommonRewardData reward)
        {
            thisCommonReward = reward;
            RefreshUI();
        }

        public void RefreshUI()
        {
            // Removing the previous icon first keeps icons from piling up when the popup is
            // refreshed for another reward.
            MMUIHelper.DestroyAllChildren(rewarditem);
            // A RewardType with no case here leaves the container empty and the labels showing
            // whatever the last refresh wrote.
            switch (thisCommonReward.RewardType)
            {
                case CommonRewardType.Equip:

                    label_name.text = thisCommonReward.Equip.LocalName;
                    // Equip shows no owned count; this string overwrites any count left by an
                    // earlier refresh.
                    label_ownNum.text = MMUIHelper.BuildString(" ");
                    label_describe.text = thisCommonReward.Equip.LocalDes;


                    // All switch sections share one scope, which is why each case gives its clone
                    // a different name (item, item1 … item12).
                    GameObject item = Instantiate(equip) as GameObject;
                    item.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    // The clone's own name label is hidden because label_name on the popup already
                    // shows the name.
                    MMUIHelper.FindDeepChild(item, "label_name").gameObject.SetActive(false);

                    // Setting transform.parent keeps the clone's world transform. The local scale
                    // and position are reset afterwards so the icon sits at the container's origin
                    // at its designed size.
                    item.transform.parent = rewarditem;
                    item.transform.localScale = Vector3.one;
                    item.transform.localPosition = Vector3.zero;

                    break;
                case CommonRewardType.Diamond:

                    label_name.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_6");
                    // LOCAL_TEXT_CS_18 is the owned-amount format for most cases, and each case
                    // supplies its own amount from the hero or from a manager.
                    label_ownNum.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_18", User.Me.CurHero.Diamond);
                    label_describe.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_19");


                    GameObject item1 = Instantiate(common) as GameObject;
                    item1.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    MMUIHelper.FindDeepChild(item1, "label_name").gameObject.SetActive(false);

                    item1.transform.parent = rewarditem;
                    item1.transform.localScale = Vector3.one;
                    item1.transform.localPosition = Vector3.zero;

                    break;
                case CommonRewardType.Gold:

                    label_name.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_7");
                    // Unlike the other currencies, gold is cast to float and passed through
                    // GetSNDisplay before it is formatted.
                    label_ownNum.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_18", MMUIHelper.GetSNDisplay((float) User.Me.CurHero.Gold));
                    label_describe.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_20");

                    GameObject item2 = Instantiate(common) as GameObject;
                    item2.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    MMUIHelper.FindDeepChild(item2, "label_name").gameObject.SetActive(false);

                    item2.transform.parent = rewarditem;
                    item2.transform.localScale = Vector3.one;
                    item2.transform.localPosition = Vector3.zero;

                    break;
                case CommonRewardType.CourageEssence:

                    label_name.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_21");
                    label_ownNum.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_18",
                        WorldBossManager.Instance.MyCourageEssenceNumber.ToString());
                    label_describe.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_22");

                    GameObject item3 = Instantiate(common) as GameObject;
                    item3.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    MMUIHelper.FindDeepChild(item3, "label_name").gameObject.SetActive(false);

                    item3.transform.parent = rewarditem;
                    item3.transform.localScale = Vector3.one;
                    item3.transform.localPosition = Vector3.zero;

                    break;
                case CommonRewardType.GuildGold:

                    label_name.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_23");
                    label_ownNum.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_18",
                        GuildDataManager.Instance.MyGuildGoldNumber.ToString());
                    label_describe.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_24");

                    GameObject item4 = Instantiate(common) as GameObject;
                    item4.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    MMUIHelper.FindDeepChild(item4, "label_name").gameObject.SetActive(false);

                    item4.transform.parent = rewarditem;
                    item4.transform.localScale = Vector3.one;
                    item4.transform.localPosition = Vector3.zero;

                    break;
                case CommonRewardType.Honour:
                    label_name.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_25");
                    label_ownNum.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_18",
                        User.Me.CurHero.CurrentHonour);
                    label_describe.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_26");

                    GameObject item5 = Instantiate(common) as GameObject;
                    item5.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    MMUIHelper.FindDeepChild(item5, "label_name").gameObject.SetActive(false);

                    item5.transform.parent = rewarditem;
                    item5.transform.localScale = Vector3.one;
                    item5.transform.localPosition = Vector3.zero;

                    break;
                case CommonRewardType.Melten:
                    label_name.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_11");
                    label_ownNum.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_18",
                        User.Me.CurHero.MeltValue);
                    label_describe.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_27");

                    GameObject item6 = Instantiate(common) as GameObject;
                    item6.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    MMUIHelper.FindDeepChild(item6, "label_name").gameObject.SetActive(false);

                    item6.transform.parent = rewarditem;
                    item6.transform.localScale = Vector3.one;
                    item6.transform.localPosition = Vector3.zero;

                    break;
                case CommonRewardType.Genius:
                    label_name.text = thisCommonReward.Genius.LocalName;
                    // For a Genius reward the owned line always shows the fixed value 1.
                    label_ownNum.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_18", 1);
                    // This call comes before LocalEffectDes is read, so the description reflects
                    // whatever the call changes. It runs again on every refresh of a Genius
                    // reward.
                    thisCommonReward.Genius.AddCurrentLevelForShow();
                    label_describe.text = thisCommonReward.Genius.LocalEffectDes;


                    GameObject item7 = Instantiate(genius) as GameObject;
                    item7.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    MMUIHelper.FindDeepChild(item7, "label_name").gameObject.SetActive(false);

                    item7.transform.parent = rewarditem;
                    item7.transform.localScale = Vector3.one;
                    item7.transform.localPosition = Vector3.zero;

                    break;
                case CommonRewardType.GeniusFrag:
                    label_name.text = thisCommonReward.Genius.LocalName;
                    label_ownNum.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_18",
                        User.Me.CurHero.GeniusFragList[thisCommonReward.Genius.Id]);
                    label_describe.text = thisCommonReward.Genius.LocalDes;

                    GameObject item8 = Instantiate(genius) as GameObject;
                    item8.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    MMUIHelper.FindDeepChild(item8, "label_name").gameObject.SetActive(false);

                    item8.transform.parent = rewarditem;
                    item8.transform.localScale = Vector3.one;
                    item8.transform.localPosition = Vector3.zero;

                    break;
                case CommonRewardType.Item:
                    label_name.text = thisCommonReward.Item.LocalName;
                    label_ownNum.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_18",
                        User.Me.CurHero.ItemInfoList[thisCommonReward.Item]);
                    label_describe.text = thisCommonReward.Item.LocalDescription;

                    GameObject item9 = Instantiate(this.item) as GameObject;
                    item9.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    MMUIHelper.FindDeepChild(item9, "label_name").gameObject.SetActive(false);

                    item9.transform.parent = rewarditem;
                    item9.transform.localScale = Vector3.one;
                    item9.transform.localPosition = Vector3.zero;

                    break;
                case CommonRewardType.Fashion:
                    label_name.text = thisCommonReward.fashion.LocalName;
                    var fash = string.Empty;
                    // The owned line is replaced by the fashion's bonuses, appended in the
                    // dictionary's enumeration order. No separator is added here. With {0:0%}, a
                    // value of 0.15 prints as 15%, so one entry reads as the attribute string,
                    // then "+", then "15%". An empty BonusDic leaves the line empty.
                    foreach (var one in thisCommonReward.fashion.BonusDic)
                    {
                        fash += MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(one.Key), "+",
                            string.Format("{0:0%}", one.Value));
                    }
                    label_ownNum.text = fash;
                    label_describe.text = thisCommonReward.fashion.LocalDes;

                    GameObject item10 = Instantiate(fashion) as GameObject;
                    item10.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    MMUIHelper.FindDeepChild(item10, "label_name").gameObject.SetActive(false);

                    item10.transform.parent = rewarditem;
                    item10.transform.localScale = Vector3.one;
                    item10.transform.localPosition = Vector3.zero;

                    break;
                case CommonRewardType.FashionReward:
                    // FashionReward carries only a RewardId; the fashion it stands for is resolved
                    // through FashionManager before the same label logic as Fashion runs.
                    var item_FashionReward = FashionManager.Instance.GetFashionByRewardId(thisCommonReward.FashionReward.RewardId);
                    label_name.text = item_FashionReward.LocalName;
                    var fash_FashionReward = string.Empty;
                    foreach (var one in item_FashionReward.BonusDic)
                    {
                        fash_FashionReward += MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(one.Key), "+",
                            string.Format("{0:0%}", one.Value));
                    }
                    label_ownNum.text = fash_FashionReward;
                    label_describe.text = item_FashionReward.LocalDes;

                    GameObject item10_FashionReward = Instantiate(fashion) as GameObject;
                    // The icon still receives the original reward, not the resolved fashion.
                    item10_FashionReward.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    MMUIHelper.FindDeepChild(item10_FashionReward, "label_name").gameObject.SetActive(false);

                    item10_FashionReward.transform.parent = rewarditem;
                    item10_FashionReward.transform.localScale = Vector3.one;
                    item10_FashionReward.transform.localPosition = Vector3.zero;

                    break;
                // PetFrag falls through to Pet, so both show the same name, fragment count and
                // description.
                case CommonRewardType.PetFrag:
                case CommonRewardType.Pet:
                    label_name.text = thisCommonReward.pet.LocalName;
                    // Pets use the separate format LOCAL_TEXT_CS_28 with the fragment count from
                    // PetManager for the pet's PetID.
                    label_ownNum.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_28",
                        PetManager.Instance.GetPetFragNum(thisCommonReward.pet.PetID));
                    label_describe.text = thisCommonReward.pet.LocalDes;


                    GameObject item11 = Instantiate(pet) as GameObject;
                    item11.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    MMUIHelper.FindDeepChild(item11, "label_name").gameObject.SetActive(false);

                    item11.transform.parent = rewarditem;
                    item11.transform.localScale = Vector3.one;
                    item11.transform.localPosition = Vector3.zero;

                    break;
                case CommonRewardType.Jewel:

                    label_name.text = thisCommonReward.jewel.LocalName;
                    // The owned count comes from JewelManager's bag, indexed by the jewel's Id.
                    label_ownNum.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_18",
                        JewelManager.Instance.JewelsBag[thisCommonReward.jewel.Id]);

                    label_describe.text = thisCommonReward.jewel.LocalDes;


                    GameObject item12 = Instantiate(jewel) as GameObject;
                    item12.GetComponent<ActivityRewardItemUI>().SetReward(thisCommonReward);

                    MMUIHelper.FindDeepChild(item12, "label_name").gameObject.SetActive(false);

                    item12.transform.parent = rewarditem;
                    item12.transform.localScale = Vector3.one;
                    item12.transform.localPosition = Vector3.zero;

                    break;
            }
        }

        #endregion
    }
}
