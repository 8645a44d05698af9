/*
 * Shows the refine state of one equipment slot and lets the player refine one level, refine
 * repeatedly with one button, or raise the refine rank. The equipment comes from the "EquipInfo"
 * hash entry or from SetEquipInfo. Each RefreshUI rereads the hero's RefineInfo for that slot and
 * picks the fully-maxed, rank-up or normal layout. Each button handler checks its conditions,
 * calls the hero's refine method and then refreshes, so the labels and attribute rows match the
 * new level. The window listens on the "Data" channel and refreshes on "diamondTipsgo" while it is
 * active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.UI;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class RefinePopupUI : MMUIBaseWindow
    {
        /// <summary>
        /// Its height is 363 for the normal and fully-maxed layouts and 473 when the rank-up
        /// section with its item list is shown.
        /// </summary>
        UISprite outBg;

        GameObject normalRefine;
        GameObject rankUpRefine;
        GameObject btn_close;
        GameObject btn_oneKeyRefine;
        GameObject btn_refine;
        GameObject btn_rankUp;

        Transform itemNeedList;

        UISprite eIcon;
        UISprite eFrame;
        UILabel label_eTitle;
        UILabel label_refineLevelDes;
        UILabel label_curLevel;
        UILabel label_nextLevel;
        GameObject levelArrow;

        Transform slAttriList;

        UILabel label_refineCost;
        UILabel label_rankUpCost;

        /// <summary>
        /// Both prefabs are set in the Unity inspector. Rows read SLAttriRefineUI and rankUpItemUI
        /// from them, so each prefab must carry the matching component.
        /// </summary>
        [SerializeField]
        GameObject slAttriPrefab;
        [SerializeField]
        GameObject itemNeedPrefab;

        /// <summary>
        /// Row slots are 32 units apart. Attribute rows are placed by index, so each attribute list
        /// must have at most three entries.
        /// </summary>
        Vector3[] slAttriPos = new Vector3[]{
            new Vector3(-144, -93, 0),
            new Vector3(-144, -125, 0),
            new Vector3(-144, -157, 0)};

        /// <summary>
        /// Slots 104 units apart for the rank-up cost items, so a rank can list at most five extra
        /// items.
        /// </summary>
        Vector3[] itemNeedPos = new Vector3[] {
            new Vector3(18, 0, 0),
            new Vector3(122, 0, 0),
            new Vector3(226, 0, 0),
            new Vector3(330, 0, 0),
            new Vector3(434, 0, 0)};



        EquipInfo thisEquipInfo;
        /// <summary>
        /// Reloaded from the hero on every RefreshUI, so the handlers read the level as of the last
        /// refresh.
        /// </summary>
        RefineInfo thisRefineInfo;


        public RefinePopupUI()
        {

        }

        //注册事件
        public void Register(string type)
        {
            // OnInitialize registers the "Data" type here, and OnDestroy removes that listener.
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
        }

        public void Obsolete()
        {
        }

        public void EventHandler(string key, Hashtable hash)
        {
            //只在activeSelf状态下刷新，冻结状态不刷新
            if (gameObject.activeSelf == true)
            {
                // Hidden windows skip the refresh. The next SetEquipInfo rereads the hero data, so
                // nothing is lost.
                if (key == "diamondTipsgo")
                {
                    RefreshUI();
                }
            }
        }

        public override void LoadContent()
        {
            base.LoadContent();

            outBg = MMUIHelper.FindDeepChild<UISprite>(base.gameObject, "bg");

            btn_close = MMUIHelper.FindDeepChild(base.gameObject, "btn_close").gameObject;

            eIcon = MMUIHelper.FindDeepChild<UISprite>(base.gameObject, "eIcon");
            eFrame = MMUIHelper.FindDeepChild<UISprite>(eIcon.gameObject, "eFrame");
            label_eTitle = MMUIHelper.FindDeepChild<UILabel>(base.gameObject, "label_eTitle");

            GameObject refineLevel = MMUIHelper.FindDeepChild(base.gameObject, "refineLevel").gameObject;
            // The refineLevel object holds the description label itself, while the level numbers
            // and the arrow are its children.
            label_refineLevelDes = refineLevel.GetComponent<UILabel>();
            label_curLevel = MMUIHelper.FindDeepChild<UILabel>(refineLevel, "label_curLevel");
            label_nextLevel = MMUIHelper.FindDeepChild<UILabel>(refineLevel, "label_nextLevel");
            levelArrow = MMUIHelper.FindDeepChild(refineLevel, "arrow").gameObject;

            slAttriList = MMUIHelper.FindDeepChild(base.gameObject, "slAttriList");

            normalRefine = MMUIHelper.FindDeepChild(base.gameObject, "normalRefine").gameObject;
            btn_oneKeyRefine = MMUIHelper.FindDeepChild(normalRefine, "btn_oneKeyRefine").gameObject;
            btn_refine = MMUIHelper.FindDeepChild(normalRefine, "btn_refine").gameObject;
            // Both sections name their cost label "label_cost", so each one is looked up under its
            // own button.
            label_refineCost = MMUIHelper.FindDeepChild<UILabel>(btn_refine, "label_cost");

            rankUpRefine = MMUIHelper.FindDeepChild(base.gameObject, "rankUpRefine").gameObject;
            btn_rankUp = MMUIHelper.FindDeepChild(rankUpRefine, "btn_rankUp").gameObject;
            itemNeedList = MMUIHelper.FindDeepChild(rankUpRefine, "itemList");
            label_rankUpCost = MMUIHelper.FindDeepChild<UILabel>(btn_rankUp, "label_cost");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            Register("Data");
            // Closing only deactivates the object and does not go through the UI manager's
            // CloseWindow.
            UIEventListener.Get(btn_close).onClick = go => { gameObject.SetActive(false); };
            UIEventListener.Get(btn_refine).onClick = RefineEquip;
            UIEventListener.Get(btn_rankUp).onClick = RefineRankUp;
            UIEventListener.Get(btn_oneKeyRefine).onClick = OneKeyRefine;

        }


        public override void OnDestroy()
        {
            // Removes the listener added by Register("Data") before the base cleanup runs.
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }


        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            if (hash.ContainsKey("EquipInfo"))
            {
                SetEquipInfo(hash["EquipInfo"] as EquipInfo);
            }
            else
            {
                // Without EquipInfo nothing is refreshed, and thisEquipInfo keeps its earlier
                // value.
                Debug.LogError("精炼窗口必须指定装备");
            }
        }

        /// <summary>
        /// Lets a caller switch the shown equipment without reopening the window; the whole view is
        /// rebuilt.
        /// </summary>
        public void SetEquipInfo(EquipInfo equip)
        {
            thisEquipInfo = equip;

            RefreshUI();
        }

        void RefreshUI()
        {
            // Old attribute rows are destroyed first because every branch below instantiates a
            // fresh set.
            MMUIHelper.DestroyAllChildren(slAttriList);

            eIcon.spriteName = EquipUIUtil.GetEquipSpriteName(thisEquipInfo);
            eFrame.spriteName = EquipUIUtil.GetEquipFrameSpriteName(thisEquipInfo);

            // Refine data is kept per equipment position on the hero, so different equipment in
            // the same slot shows the same refine level.
            thisRefineInfo = User.Me.CurHero.PosRefineData[thisEquipInfo.EquipPosition];
            //标题 ex. +2
            string title = MMUIHelper.BuildString("+", thisRefineInfo.CurLevel, " ", thisEquipInfo.LocalName);
            //染色
            title = EquipUIUtil.GetColoredString(EquipUIUtil.GetColorValue(thisEquipInfo.EquipColor), title);
            //刷新标题
            label_eTitle.text = MMUIHelper.BuildString(title, " Lv", thisEquipInfo.DisplayLevel);


            // In the fully-maxed state only the current attributes are listed, with no next level
            // or arrow; the normal and rank-up sections are not toggled in this branch.
            if (thisRefineInfo.ReachFullMaxLevel)
            {
                CreateFullAttriUI(thisRefineInfo);
                label_curLevel.text = thisRefineInfo.CurLevel.ToString();
                label_nextLevel.gameObject.SetActive(false);
                levelArrow.SetActive(false);
                outBg.height = 363;
            }
            else
            {
                levelArrow.SetActive(true);
                label_nextLevel.gameObject.SetActive(true);
                // At the cap of the current rank the layout switches to rank-up, and the level
                // labels show the cap and the cap plus 10, for example 20 and 30.
                if (thisRefineInfo.ReachMaxLevel)
                {
                    outBg.height = 363 + 110;
                    normalRefine.SetActive(false);
                    rankUpRefine.SetActive(true);

                    // The gold cost and the extra items both come from the table entry for the
                    // next rank, CurRank + 1.
                    label_rankUpCost.text = Singleton<EquipRefineManager>.Instance.RefineRankUpDic[thisRefineInfo.CurRank + 1].GoldCost.ToString();
                    label_refineLevelDes.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_38");
                    label_curLevel.text = thisRefineInfo.MaxLevel.ToString();
                    label_nextLevel.text = (thisRefineInfo.MaxLevel + 10).ToString();
                    SLAttribute curAttri = thisRefineInfo.GetCurFinalRefineAttri(User.Me.CurHero.HeroType);
                    // The next-rank preview keeps the current level and raises only the rank.
                    SLAttribute nextAttri = thisRefineInfo.GetFinalRefineAttri(
                            thisRefineInfo.CurLevel,
                            thisRefineInfo.CurRank + 1,
                            thisRefineInfo.EquipPosition, User.Me.CurHero.HeroType);

                    CreateSLAttriUI(curAttri, nextAttri);
                    CreateItemNeedUI(thisRefineInfo);

                }
                else//普通精炼
                {
                    outBg.height = 363;
                    normalRefine.SetActive(true);
                    rankUpRefine.SetActive(false);

                    label_refineLevelDes.text = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_39");
                    // The cost table is keyed by the level being refined from; for example, the
                    // entry for level 5 pays for going from 5 to 6.
                    label_refineCost.text = Singleton<EquipRefineManager>.Instance.RefineGoldCostDic[thisRefineInfo.CurLevel].ToString();

                    label_curLevel.text = thisRefineInfo.CurLevel.ToString();
                    label_nextLevel.text = (thisRefineInfo.CurLevel + 1).ToString();
                    SLAttribute curAttri = thisRefineInfo.GetCurFinalRefineAttri(User.Me.CurHero.HeroType);
                    // The preview is one level up at the same rank.
                    SLAttribute nextAttri = thisRefineInfo.GetFinalRefineAttri(
                            thisRefineInfo.CurLevel + 1,
                            thisRefineInfo.CurRank,
                            thisRefineInfo.EquipPosition, User.Me.CurHero.HeroType);

                    CreateSLAttriUI(curAttri, nextAttri);
                }
            }

        }

        ///为达到满级的生成属性
        void CreateFullAttriUI(RefineInfo refineData)
        {
            // Only attributes with non-empty values become rows, and each shows its final value
            // truncated to an int.
            Dictionary<SLAttri, float> fullAttriList = refineData.GetCurFinalRefineAttri(User.Me.CurHero.HeroType).GetNonEmptyAttriList();

            int i = 0;
            foreach (var eachAttri in fullAttriList)
            {
                GameObject go = Instantiate(slAttriPrefab) as GameObject;
                go.transform.SetParent(slAttriList);
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localPosition = slAttriPos[i];

                go.GetComponent<SLAttriRefineUI>().SetFullAttri(eachAttri.Key, (int)eachAttri.Value);

                i++;
            }

        }

        //生成属性列表
        void CreateSLAttriUI(SLAttribute curAttri, SLAttribute nextAttri)
        {
            // Rows follow the next state's non-empty attributes, each paired with the current
            // value of the same attribute.
            Dictionary<SLAttri, float> nextAttriList = nextAttri.GetNonEmptyAttriList();

            int i = 0;
            foreach (var eachAttri in nextAttriList)
            {
                GameObject go = Instantiate(slAttriPrefab) as GameObject;
                go.transform.SetParent(slAttriList);
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localPosition = slAttriPos[i];

                go.GetComponent<SLAttriRefineUI>().SetSLAttri(eachAttri.Key, (int)curAttri.GetAttri(eachAttri.Key), (int)eachAttri.Value);

                i++;
            }

        }

        void CreateItemNeedUI(RefineInfo refineData)
        {
            // Clears the item rows from an earlier rank-up view, since RefreshUI clears only the
            // attribute list.
            MMUIHelper.DestroyAllChildren(itemNeedList);

            RefineRankUpInfo rankInfo = Singleton<EquipRefineManager>.Instance.RefineRankUpDic[refineData.CurRank + 1];
            int index = 0;
            foreach (var eachItem in rankInfo.ExtraCostList)
            {
                ItemInfo item = eachItem.Key;
                int needcount = eachItem.Value;

                GameObject go = Instantiate(itemNeedPrefab) as GameObject;
                go.transform.SetParent(itemNeedList);
                go.transform.localScale = Vector3.one;
                go.transform.localRotation = Quaternion.identity;
                go.transform.localPosition = itemNeedPos[index];

                // Each row gets the item and the count needed for the next rank.
                go.GetComponent<rankUpItemUI>().SetItemInfo(item, needcount);

                index++;
            }
        }



        //  ========== 接入button事件
        void RefineEquip(GameObject button)
        {
            // The checks run in this order: fully maxed, gold, hero level. Only the first failing
            // reason is shown.
            if (thisRefineInfo.ReachFullMaxLevel)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_43"));
                return;
            }

            // The hero's gold is cast to float and compared with the cost for the current level.
            if ((float)User.Me.CurHero.Gold < Singleton<EquipRefineManager>.Instance.RefineGoldCostDic[thisRefineInfo.CurLevel])
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_40"));
                return;
            }

            if (thisRefineInfo.IsOverHeroLevel)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_551"));
                return;
            }
            // The hero method applies the level-up for this position, and RefreshUI then reloads
            // thisRefineInfo from the hero.
            User.Me.CurHero.RefineLevelUp(thisRefineInfo.EquipPosition);

            RefreshUI();
        }

        void RefineRankUp(GameObject button)
        {
            // Rank-up eligibility comes only from CanLevelUp; no gold or item check is made in
            // this handler.
            if (!thisRefineInfo.CanLevelUp)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_66"));
                return;
            }
            User.Me.CurHero.RefineRankUp(thisRefineInfo.EquipPosition);

            RefreshUI();
        }

        void OneKeyRefine(GameObject button)
        {
            if (thisRefineInfo.ReachFullMaxLevel)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_43"));
                return;
            }

            if ((float)User.Me.CurHero.Gold < Singleton<EquipRefineManager>.Instance.RefineGoldCostDic[thisRefineInfo.CurLevel])
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_40"));
                return;
            }
            // Same checks as RefineEquip, but the hero-level message uses a different text key.
            if (thisRefineInfo.IsOverHeroLevel)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_130"));
                return;
            }



            // The level-ups run as a coroutine so each step is shown. Unity stops the coroutine if
            // this object is deactivated.
            StartCoroutine(OneKeyRefine());
        }

        IEnumerator OneKeyRefine()
        {
            // Loops until gold runs short, the rank cap is reached or the hero level blocks. It
            // stops at ReachMaxLevel, so the rank-up stays a manual step; for example, from level
            // 3 with a cap of 10 and enough gold it performs seven level-ups.
            while ((float)User.Me.CurHero.Gold >= Singleton<EquipRefineManager>.Instance.RefineGoldCostDic[thisRefineInfo.CurLevel]
                && !thisRefineInfo.ReachMaxLevel
                && !thisRefineInfo.IsOverHeroLevel)
            {
                User.Me.CurHero.RefineLevelUp(thisRefineInfo.EquipPosition);

                RefreshUI();
                // A quarter-second pause after each level, so at most four levels are shown per
                // second.
                yield return new WaitForSeconds(0.25f);
            }
        }
    }


}
