/*
 * Draws one reward cell from a CommonRewardData. Awake finds the name label, the optional detail
 * label and the frame among the children, and takes the icon from this object's own UISprite.
 * SetReward then stores the reward, and RefreshUI picks the icon sprite, the frame sprite and the
 * texts by RewardType. Currency-like types use fixed sprite names and localized detail keys.
 * Equip, Genius, Item, fashion, pet and jewel rewards ask their UI util classes for sprite names.
 * Only the Genius and pet cases touch the fragTips child. SetReward must come after Awake, because
 * RefreshUI reads the widgets that Awake looks up.
 */
using UnityEngine;
using FensaVel;
using FensaVel.UI;
using IxdeZo.Data;
using IxdeZo;
using IxdeZo.UI;

   public class ActivityRewardItemUI : MonoBehaviour
    {
        UILabel label_name;
        /// <summary>
        /// This label is optional: every write to it is null-checked, so a prefab without a detail
        /// label still works.
        /// </summary>
        UILabel label_detail;
        UISprite  frame;
        UISprite  IconPic;
        /// <summary>
        /// Holds the reward from the last SetReward call. RefreshUI reads it without a null check,
        /// so it must be set before any refresh.
        /// </summary>
        CommonRewardData thisReward;
        void LoadContent()
        {
            // The lookups search the whole child tree by name. RefreshUI uses label_name and frame
            // without guards, so the prefab must contain both of them.
            label_name = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_name");
            frame      = MMUIHelper.FindDeepChild<UISprite>(gameObject,"frame");
            label_detail = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_detail");
            // The icon is the UISprite on this same GameObject, not on a child.
            this.IconPic = this.GetComponent<UISprite>();

            
        }

	    /// <summary>
	    /// Caches the widgets once, so later calls to SetReward and RefreshUI need no further
	    /// lookups.
	    /// </summary>
	    void Awake () {
            LoadContent();
	        
	    }
	
	    /// <summary>
	    /// Keeps the reward, so RefreshUI can be called again later to redraw the same data.
	    /// </summary>
	    public void SetReward(CommonRewardData reward)
	    {
	        this.thisReward = reward;
            RefreshUI();
	    }

        public void RefreshUI()
        {
            // There is no default case, so a RewardType that is not listed leaves the icon, frame
            // and detail text as they were.
            switch(thisReward.RewardType)
            {
                    case CommonRewardType.Diamond: 
                       IconPic.spriteName = "dj_zs"; 
                       // A char plus a string concatenates, so a Value of 50 gives the text "x50".
                       label_name.text = 'x'+thisReward.Value.ToString();
                       frame.spriteName = "kuang_3";
                       if (label_detail!=null)
                       {
                           // The detail text comes from a localization key, not from the reward
                           // itself.
                           label_detail.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_6");
                       }
                       
                       break;
                    case CommonRewardType.Gold: 
                      
                       IconPic.spriteName = "dj_jb";
                       label_name.text = 'x'+thisReward.Value.ToString();
                       frame.spriteName = "kuang_3";
                       if (label_detail != null)
                       {
                           label_detail.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_7");
                       }
                        break;
                    case CommonRewardType.Honour: 
                        IconPic.spriteName = "dj_ry";
                        label_name.text = 'x'+thisReward.Value.ToString();
                        frame.spriteName = "kuang_3";
                        if (label_detail != null)
                        {
                            label_detail.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_8");
                        }
                        break;
                    case CommonRewardType.GuildGold: 
                        IconPic.spriteName = "dj_ghb";
                        label_name.text = 'x'+thisReward.Value.ToString();
                        frame.spriteName = "kuang_3";
                        break;
                    case CommonRewardType.VipValue: 
                        IconPic.spriteName = "dj_vip";
                        label_name.text = 'x'+thisReward.Value.ToString();
                        frame.spriteName = "kuang_5";
                        if (label_detail != null)
                        {
                            label_detail.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_9");
                        }
                        break;
                    case CommonRewardType.CourageEssence: 
                        IconPic.spriteName = "5.10_dj_1";
                        label_name.text = 'x'+thisReward.Value.ToString();
                        frame.spriteName = "kuang_5";
                        if (label_detail != null)
                        {
                            label_detail.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_10");
                        }
                        break;
                    case IxdeZo.Data.CommonRewardType.Equip:
                        // Equipment icons are named by the equipment ID, so ID 1203 looks up the
                        // sprite "1203".
                        IconPic.spriteName = thisReward.Equip.ID.ToString();
                        // The frame name is built from the numeric EquipColor: a color whose int
                        // value is 4 gives "kuang_4".
                        frame.spriteName = "kuang_"+((int)thisReward.Equip.EquipColor).ToString();
                        if (label_detail != null)
                        {
                            label_detail.text = thisReward.Equip.LocalName;
                        }
                        break;
                    case IxdeZo.Data.CommonRewardType.Genius:
                        // Genius and GeniusFrag share the same icon, frame and text logic. The
                        // only difference is the fragTips child, which is hidden here and shown
                        // for GeniusFrag.
                        IconPic.spriteName = GeniusUIUtil.GetGeniusIconSprite(thisReward.Genius);
                        // The text is the local name, then 'x', then the count: a name N with
                        // Value 2 gives "Nx2".
                        label_name.text = thisReward.Genius.LocalName+'x'+thisReward.Value.ToString();
                        frame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(thisReward.Genius);
                       (MMUIHelper.FindDeepChild(gameObject,"fragTips")).gameObject.SetActive(false);
                        if (label_detail != null)
                        {
                            label_detail.text = thisReward.Genius.LocalName;
                        }
                        break;
                    case IxdeZo.Data.CommonRewardType.GeniusFrag:
                        IconPic.spriteName = GeniusUIUtil.GetGeniusIconSprite(thisReward.Genius);
                        label_name.text = thisReward.Genius.LocalName + 'x' + thisReward.Value.ToString();
                        frame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(thisReward.Genius);
                        // fragTips is made visible for the fragment variant.
                        MMUIHelper.FindDeepChild(gameObject, "fragTips").gameObject.SetActive(true);
                        if (label_detail != null)
                        {
                            label_detail.text = thisReward.Genius.LocalName;
                        }
                        break;
                    case IxdeZo.Data.CommonRewardType.Item:
                        // Item sprites come from ItemUIUtil, which works from the item itself, not
                        // from a fixed name.
                        IconPic.spriteName = ItemUIUtil.GetItemSpriteName(thisReward.Item);
                        frame.spriteName = ItemUIUtil.GetItemFrameSpriteName(thisReward.Item);
                        label_name.text = thisReward.Item.LocalName + 'x' + thisReward.Value.ToString();
                        if (label_detail != null)
                        {
                            label_detail.text = thisReward.Item.LocalName;
                        }
                        break;
                    case IxdeZo.Data.CommonRewardType.Fashion:
                        IconPic.spriteName = EquipUIUtil.GetFashionSpriteName(thisReward.fashion);
                        frame.spriteName = EquipUIUtil.GetFashionFrameName(thisReward.fashion);
                        label_name.text = thisReward.fashion.LocalName + 'x' + thisReward.Value.ToString();
                        if (label_detail != null)
                        {
                            label_detail.text = thisReward.fashion.LocalName;
                        }
                        break;
                    case IxdeZo.Data.CommonRewardType.FashionReward:
                        // The reward carries only a reward id. FashionManager maps that id to a
                        // FashionInfo, which is then drawn the same way as in the Fashion case.
                        FashionInfo fashionInfo = Singleton<FashionManager>.Instance.GetFashionByRewardId(thisReward.FashionReward.RewardId);
                        IconPic.spriteName = EquipUIUtil.GetFashionSpriteName(fashionInfo);
                        frame.spriteName = EquipUIUtil.GetFashionFrameName(fashionInfo);
                        label_name.text = fashionInfo.LocalName + 'x' + thisReward.Value.ToString();
                        if (label_detail != null)
                        {
                            label_detail.text = fashionInfo.LocalName;
                        }
                        break;
                    case IxdeZo.Data.CommonRewardType.Melten:
                        // Uses a fixed icon and a localized detail key, like the currency cases
                        // above.
                        IconPic.spriteName = "dj_rlz";
                        label_name.text = 'x' + thisReward.Value.ToString();
                        if (label_detail != null)
                        {
                            label_detail.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_11");
                        }
                        break;
                    case IxdeZo.Data.CommonRewardType.PetFrag:
                        // PetFrag and Pet differ only in the fragTips toggle: PetFrag shows it and
                        // Pet hides it.
                        IconPic.spriteName = PetUIUtil.GetPetIconName(thisReward.pet);
                        label_name.text = thisReward.pet.LocalName + 'x' + thisReward.Value.ToString();
                        frame.spriteName = PetUIUtil.GetPetFrameName(thisReward.pet);
                        MMUIHelper.FindDeepChild(gameObject, "fragTips").gameObject.SetActive(true);
                        if (label_detail != null)
                        {
                            label_detail.text = thisReward.pet.LocalName;
                        }
                        break;
                    case IxdeZo.Data.CommonRewardType.Pet:
                        IconPic.spriteName = PetUIUtil.GetPetIconName(thisReward.pet);
                        label_name.text = thisReward.pet.LocalName + 'x' + thisReward.Value.ToString();
                        frame.spriteName = PetUIUtil.GetPetFrameName(thisReward.pet);
                        MMUIHelper.FindDeepChild(gameObject, "fragTips").gameObject.SetActive(false);
                        if (label_detail != null)
                        {
                            label_detail.text = thisReward.pet.LocalName;
                        }
                        break;
                    case IxdeZo.Data.CommonRewardType.Jewel:
                        // Jewel sprite and frame names both come from JewelUIUtil for the given
                        // jewel.
                        IconPic.spriteName = JewelUIUtil.GetJewelSpriteName(thisReward.jewel);
                        label_name.text = thisReward.jewel.LocalName + 'x' + thisReward.Value.ToString();
                        frame.spriteName = JewelUIUtil.GetJewelFrameName(thisReward.jewel);
                        if (label_detail != null)
                        {
                            label_detail.text = thisReward.jewel.LocalName;
                        }
                        break;
                    
            }
            label_name.text = 'x' + thisReward.Value.ToString();
        }
    }
