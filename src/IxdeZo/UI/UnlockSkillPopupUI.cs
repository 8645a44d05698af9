/*
 * Lists every skill of the current hero's type that the hero does not yet have, sorted by
 * SkillUnlockComparer, in a loop scroll view of UnlockSkillItemUI rows. The list is rebuilt each
 * time the window opens and whenever a GainSkill Data message arrives while the popup is active,
 * so a skill drops out of the list once the hero gains it. The buttons close the popup or open
 * HonourTipsPopup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class UnlockSkillPopupUI : FensaVel.UI.MMUIBaseWindow
    {
        #region UI COMPONENTS
        private UILabel label_title;
        private GameObject btn_close;

        private FensaVel.UI.LoopScrollView unlockSkillLoopSrollView;
        private GameObject btn_getHonour;
        #endregion

        public UnlockSkillPopupUI()
        {

        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            UIEventListener.Get(btn_close).onClick = (GameObject a) =>
            {
                FensaVel.UI.MMUIManager.Instance.CloseWindow("UnlockSkillPopup");
            };

            UIEventListener.Get(btn_getHonour).onClick = (GameObject a) =>
            {
                FensaVel.UI.MMUIManager.Instance.OpenWindow("HonourTipsPopup");
            };
        }

        public override void InitEventListener()
        {
            base.InitEventListener();
            // Paired with RemoveEventListener, so GainSkill messages reach EventHandler only
            // between those two calls.
            MessageManager.Instance.AddListener(EventHandler, "Data");
        }

        public override void RemoveEventListener()
        {
            base.RemoveEventListener();
            MessageManager.Instance.RemoveListener(EventHandler, "Data");
        }

        public override void LoadContent()
        {
            base.LoadContent();
            label_title         = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_title");
            btn_close           = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            unlockSkillLoopSrollView   = FensaVel.UI.MMUIHelper.FindDeepChild<FensaVel.UI.LoopScrollView>(gameObject, "contentPanel");
            btn_getHonour       = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_getHonour").gameObject;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public override void OnWindowOpen(Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUnlockedSkills();
        }

        public void EventHandler(string key, Hashtable hash)
        {
            // An inactive popup skips the rebuild and catches up in OnWindowOpen.
            if (key == "GainSkill" && gameObject.activeSelf)
            {
                RefreshUnlockedSkills();
            }
        }

        public void RefreshUnlockedSkills()
        {
            List<FensaVel.UI.LoopItemData> allSkillData = new List<FensaVel.UI.LoopItemData>();

            List<SkillInfo> heroSkillList = Singleton<SkillManager>.Instance.GetHeroAllSkillList(User.Me.CurHero.HeroType);
            List<SkillInfo> resultSkillList = new List<SkillInfo>();
            // Keeps only skills for which ContainsSkill is false; an empty result gives the scroll
            // view an empty list.
            foreach (SkillInfo singleSkill in heroSkillList)
            {
                if (User.Me.CurHero.ContainsSkill(singleSkill) == false)
                {
                    resultSkillList.Add(singleSkill);
                }
            }

            // Sorting must happen before IsLast is set, because IsLast marks the final position
            // after sorting.
            resultSkillList.Sort(new SkillUnlockComparer());
            

            for (int i = 0; i < resultSkillList.Count; i++)
            {
                UnlockSkillItemUI.UnlockSkillData itemData = new UnlockSkillItemUI.UnlockSkillData(resultSkillList[i]);
                // With three skills, indices 0 and 1 get false and index 2 gets true.
                itemData.IsLast = (i == resultSkillList.Count - 1);
                allSkillData.Add(itemData);
            }

            // The scroll view calls OnInitSkillData for each row it binds, passing the item data
            // built above.
            unlockSkillLoopSrollView.CommonInitOrReset(allSkillData, OnInitSkillData);
        }

        private void OnInitSkillData(FensaVel.UI.LoopItemObject skillObj, FensaVel.UI.LoopItemData itemData)
        {
            // The cast matches every item added in RefreshUnlockedSkills, since each one is an
            // UnlockSkillData.
            UnlockSkillItemUI.UnlockSkillData anItemData = itemData as UnlockSkillItemUI.UnlockSkillData;
            UnlockSkillItemUI skillItemUI = skillObj.widget.GetComponent<UnlockSkillItemUI>();
            skillItemUI.SetSkillInfo(anItemData.SkillData, anItemData.IsLast);
        }
    }
}
