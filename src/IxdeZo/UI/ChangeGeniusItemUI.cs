/*
 * Renders one genius slot row. The popup uses it both for its current-slot display and for each
 * row in its list of unequipped geniuses. SetGeniusInfo takes a genius and the target slot. A null
 * genius shows the empty state; otherwise it fills the equipped panel and rebinds the choose
 * button. That button either unequips the slot, or equips this genius into it and closes the
 * popup. Both actions are refused with a short message while StageShell reports a boss fight.
 */
using UnityEngine;
using UnityEngine.UI;
using IxdeZo.Data;
using FensaVel.UI;

using IxdeZo.Utils;
using IxdeZo.Stage;
namespace IxdeZo.UI
{
    public class ChangeGeniusItemUI:MonoBehaviour 
    {
        private GameObject empty;
        private GameObject equiped;
        private UISprite geniusIcon;
        private UISprite genius_frame;
        private UILabel label_gTitle;
        private UILabel label_des;
        private GameObject btn_choose;
        private UILabel label_choose;

        private GeniusInfo thisGeniusInfo;
        private int slotId;



        /// <summary>
        /// Wraps a GeniusInfo so it can be fed to a LoopScrollView. The slot is not stored here;
        /// the caller supplies it when the row is initialised.
        /// </summary>
        public class ChangeGeniusItemData : LoopItemData
        {
            public GeniusInfo GeniusData;
            public ChangeGeniusItemData(GeniusInfo geInfo)
            {
                GeniusData = geInfo;
            }
        }

        void Awake()
        {
            LoadContent();
           
        }



        private void LoadContent()
        {
            empty = MMUIHelper.FindDeepChild(this.gameObject, "empty").gameObject;
            genius_frame = MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "genius_frame");

            equiped = MMUIHelper.FindDeepChild(this.gameObject, "equiped").gameObject;
            geniusIcon = MMUIHelper.FindDeepChild<UISprite>(equiped, "geniusIcon");          
            label_des = MMUIHelper.FindDeepChild<UILabel>(equiped, "label_des");
            btn_choose = MMUIHelper.FindDeepChild(equiped, "btn_choose").gameObject;

            label_gTitle = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_gTitle");            
            label_choose = MMUIHelper.FindDeepChild<UILabel>(btn_choose, "label_choose");

        }

        public void SetGeniusInfo(GeniusInfo geInfo,int sId)
        {
            thisGeniusInfo = geInfo;
            slotId = sId;
            // Null means the slot is empty. RefreshUI is skipped in that case because it
            // dereferences the genius.
            if (thisGeniusInfo == null)
            {
                empty.SetActive(true);
                equiped.SetActive(false);
            }
            else
            {
                empty.SetActive(false);
                equiped.SetActive(true);
                RefreshUI();
            }
        }

        private void RefreshUI()
        {
            geniusIcon.spriteName = GeniusUIUtil.GetGeniusIconSprite(thisGeniusInfo);
            genius_frame.spriteName = GeniusUIUtil.GetGeniusFrameSprite(thisGeniusInfo);

			// The title joins the local name, two spaces, the current level and a localized
			// suffix.
			label_gTitle.text = MMUIHelper.BuildString(thisGeniusInfo.LocalName, "  ", thisGeniusInfo.CurrentLevel, LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_55"));
            label_des.text = thisGeniusInfo.LocalEffectDes;
            if (thisGeniusInfo.IsEquiped)
            {
                label_choose.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_36");
                // The handler is reassigned on every refresh, replacing the previous delegate, so
                // a reused row keeps no old action. The delegate reads slotId and the current hero
                // when clicked, not when bound.
                UIEventListener.Get(btn_choose).onClick = delegate
                {
                    if (IxdeZo.Utils.Singleton<StageShell>.Instance.FightAnyBoss)
                    {
						MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_575"));
                    }
                    else
                    {
                        User.Me.CurHero.UnEquipGenius(slotId);
                    }
                };
            }
            else
            {
                // For an unequipped genius, one label key is used when the target slot is empty
                // and another when it is occupied. GeniusSlotInfo must have an entry at slotId.
                if (User.Me.CurHero.GeniusSlotInfo[slotId] == null)
                {
                    label_choose.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_37");
                }
                else
                {
                    label_choose.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_57");
                }
                UIEventListener.Get(btn_choose).onClick = delegate
                {
                    if (IxdeZo.Utils.Singleton<StageShell>.Instance.FightAnyBoss)
                    {
						MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_575"));
                    }
                    else
                    {
                        User.Me.CurHero.EquipGenius(slotId, thisGeniusInfo);
                        // Equipping closes the popup directly, while unequipping leaves it open.
                        Singleton<MMUIManager>.Instance.CloseWindow("ChooseGeniusPopup");
                    }
                };
            }

        }
    }
}
