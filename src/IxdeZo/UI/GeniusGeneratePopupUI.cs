/*
 * Popup that shows one genius's title, icon, description and fragment progress, lists where it can
 * be obtained, and lets the player unlock it or level it up. OnWindowOpen takes the genius from
 * the "GeniusInfo" hash entry, then runs RefreshUI and RefreshNewLogic. RefreshUI rebuilds the
 * source rows from the geniusTips prefab, resizes the backgrounds, and hands the bar, the fragment
 * count and the button to RefreshExpUI. GenerateLevelUp changes the data and then reruns the same
 * refreshes so the view matches it. Every handler relies on the widget fields that LoadContent
 * finds by name.
 */
using UnityEngine;
using System.Collections;
using IxdeZo.Data;
using FensaVel.UI;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.UI
{
    public class GeniusGeneratePopupUI : MMUIBaseWindow
    {
        UILabel label_title;
        GameObject btn_close;
        UISprite geniusIcon;
        UISprite contentBg;
        UISprite genius_background;
        GameObject btn_generate;
        UILabel des;
        UISprite curExp;
        UILabel detail;
        UILabel label_Generate;
        Transform tipsPanel;
        GameObject haveNew;
        UISprite bg;

        /// <summary>
        /// Prefab for one source row. It must carry a GeniusTipsItemUI component, because RefreshUI
        /// fetches that component right after instantiating the prefab.
        /// </summary>
        public GameObject geniusTips;

        GeniusInfo thisGeniusInfo;

        /// <summary>
        /// The marker is cleared first and shown again only while the genius can be leveled up, so
        /// a stale marker never stays visible.
        /// </summary>
        void RefreshNewLogic()
        {
            haveNew.SetActive(false);
            if (thisGeniusInfo.IsLevelUpAvailable)
            {
                haveNew.SetActive(true);
            }

        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_generate).onClick = GenerateLevelUp;
            UIEventListener.Get(btn_close).onClick = ClosePage;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            // Without a GeniusInfo entry nothing is refreshed, and the popup keeps whatever it
            // showed before.
            if (hash.ContainsKey("GeniusInfo"))
            {
                thisGeniusInfo = hash["GeniusInfo"] as GeniusInfo;
                RefreshUI();
                RefreshNewLogic();
            }

        }

        public override void OnWindowClose(Hashtable hash)
        {
            base.OnWindowClose(hash);

        }

        public void ClosePage(GameObject btn)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("GeniusGeneratePopup");
        }

        public override void LoadContent()
        {
            base.LoadContent();

            label_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_title");
            btn_close=MMUIHelper.FindDeepChild(gameObject,"btn_close").gameObject;

            GameObject t_top=MMUIHelper.FindDeepChild(gameObject,"content_top").gameObject;
            geniusIcon = MMUIHelper.FindDeepChild<UISprite>(t_top.gameObject, "genius");
            genius_background = MMUIHelper.FindDeepChild<UISprite>(t_top.gameObject, "genius_background");
            btn_generate=MMUIHelper.FindDeepChild(t_top,"btn_generate").gameObject;
            des = MMUIHelper.FindDeepChild<UILabel>(t_top.gameObject, "des");
            curExp = MMUIHelper.FindDeepChild<UISprite>(t_top.gameObject, "curExp");
            detail = MMUIHelper.FindDeepChild<UILabel>(t_top.gameObject, "detail");
            tipsPanel = MMUIHelper.FindDeepChild(gameObject, "tipsPanel");
            label_Generate = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_generate");
            haveNew = MMUIHelper.FindDeepChild(gameObject,"haveNew").gameObject;

            contentBg = MMUIHelper.FindDeepChild<UISprite>(gameObject, "contentBg");

            bg = MMUIHelper.FindDeepChild<UISprite>(gameObject, "bg");
        }

        /// <summary>
        /// Unlike OnWindowOpen, this does not refresh the new marker; GenerateLevelUp calls
        /// RefreshNewLogic itself afterwards.
        /// </summary>
        public void SetGenius(GeniusInfo genius)
        {
            thisGeniusInfo = genius;

            RefreshUI();
        }

        public void RefreshUI()
        {
            // Old source rows are destroyed first so that repeated refreshes do not stack
            // duplicates.
            MMUIHelper.DestroyAllChildren(tipsPanel);

            if (!thisGeniusInfo.IsUnlocked)
            {
                label_title.text = MMUIHelper.BuildString(thisGeniusInfo.LocalName);
                // For a genius that is not yet unlocked, the description comes from the GetCopy
                // result after AddCurrentLevelForShow. The display-only level bump is applied to
                // that object rather than directly to thisGeniusInfo, and the title carries no
                // level.
                GeniusInfo show=thisGeniusInfo.GetCopy();
                show.AddCurrentLevelForShow();
                des.text = show.LocalEffectDes;
            }
            else
            {
                label_title.text = MMUIHelper.BuildString(thisGeniusInfo.LocalName, "  ", thisGeniusInfo.CurrentLevel, LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_55"));
                des.text = thisGeniusInfo.LocalEffectDes;
            }

            geniusIcon.spriteName = GeniusUIUtil.GetGeniusIconSprite(thisGeniusInfo);
            genius_background.spriteName = GeniusUIUtil.GetGeniusFrameSprite(thisGeniusInfo);

            RefreshExpUI();

            for (int i = 0; i < thisGeniusInfo.SourceList.Count; i++)
            {
                GameObject one = GameObject.Instantiate(geniusTips);
                // Rows are stacked 80 units apart starting at y = 50, so three sources sit at 50,
                // -30 and -110.
                RewardHelper.AddPrefab(tipsPanel,one, Vector3.one, new Vector3(0, 50 - 80 * i, 0));
                GeniusTipsItemUI t_source = one.GetComponent<GeniusTipsItemUI>();
                t_source.SetThisGeniusSource(thisGeniusInfo, thisGeniusInfo.SourceList[i]);
            }
            // Both backgrounds grow with the row count: with three sources, bg is 230 + 92*3 = 506
            // and contentBg is 3*88 + 35 = 299.
            bg.height = 230 + 92*thisGeniusInfo.SourceList.Count;
            contentBg.height = thisGeniusInfo.SourceList.Count * 88 + 35;
        }

        /// <summary>
        /// Picks one of three states. At max level it shows a full bar, fixed text and no button.
        /// When a level-up is possible it shows a full bar, owned/needed fragments and a button
        /// labeled by IsUnlocked. Otherwise it shows a partial bar and no button.
        /// </summary>
        void RefreshExpUI()
        {
            if (thisGeniusInfo.ReachMaxLevel)
            {
                curExp.spriteName = "tianfutujian_tiao_3";
                curExp.fillAmount = 1.0f;
                detail.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_54");
                btn_generate.gameObject.SetActive(false);
            }
            else
            {
                if (thisGeniusInfo.IsLevelUpAvailable)
                {
                    curExp.spriteName = "tianfutujian_tiao_3";
                    curExp.fillAmount = 1.0f;
                    detail.text = MMUIHelper.BuildString(User.Me.CurHero.GeniusFragList[thisGeniusInfo.Id], "/", thisGeniusInfo.unlockNextLevelHonour);
                    btn_generate.gameObject.SetActive(true);
                    label_Generate.text = thisGeniusInfo.IsUnlocked ? LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_56") : LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_61");
                }
                else
                {
                    curExp.spriteName = "tianfutujian_tiao_2";
                    // Both values are cast to int and multiplied by 1.0f so the division happens
                    // in floating point: 30 fragments of 120 needed gives 0.25 instead of integer
                    // 0.
                    curExp.fillAmount = (int)User.Me.CurHero.GeniusFragList[thisGeniusInfo.Id] * 1.0f / (int)thisGeniusInfo.unlockNextLevelHonour;
                    detail.text = MMUIHelper.BuildString((int)User.Me.CurHero.GeniusFragList[thisGeniusInfo.Id], "/", (int)thisGeniusInfo.unlockNextLevelHonour);
                    btn_generate.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// A locked genius is unlocked by passing the GetCopy result to the hero through
        /// GainNewGenius, and the popup then switches to that object, so later presses level it up.
        /// An unlocked genius is leveled in place and redrawn.
        /// </summary>
        void GenerateLevelUp(GameObject btn)
        {
            if (!thisGeniusInfo.IsUnlocked)
            {
                GeniusInfo cpy = thisGeniusInfo.GetCopy();
                User.Me.CurHero.GainNewGenius(cpy);
                SetGenius(cpy);
            }
            else
            {
                thisGeniusInfo.LevelUp();
                RefreshUI();
            }
            RefreshNewLogic();
        }
    }
}
