/*
 * Shows the guild boss attack reward popup. It lays out up to four reward icons that appear one
 * after another, and shows boss progress, this attempt's gain and total damage. OnWindowOpen reads
 * the optional hash keys "RewardList", "progress", "curProgress" and "totalDamage", skipping any
 * that are missing. The quit button and title start hidden and are shown by SetBtnTrue 0.3 s
 * later. GenerateReward(list) positions the panel and starts one delayed coroutine per shown
 * reward. Each coroutine instantiates the prefab matching the reward type.
 */
using UnityEngine;
using System.Collections;
using IxdeZo.Data;
using System.Collections.Generic;
using FensaVel.UI;
using FensaVel;

namespace IxdeZo.UI
{
    public class GuildBossAttendRewardPopupUI : MMUIBaseWindow
    {

        private GameObject btn_quit;
        private Transform rewardPanel;
        private GameObject bg_title;
        private UILabel label_title; //"公会BOSS击杀奖励"

        private UILabel label_more; //再通关更多关卡可获得更多奖励

        private UISprite bossProgress;

        private UILabel label_progress;
        
        private UILabel label_damage;

        private UILabel label_curProgress;

        /// <summary>
        /// Prefabs chosen by reward type in the coroutine. Common covers the currency-like types,
        /// and fashion serves both fashion reward types.
        /// </summary>
        public GameObject common;
        public GameObject equip;
        public GameObject genius;
        public GameObject item;
        public GameObject fashion;
        public GameObject pet;

        /// <summary>
        /// X offsets of the reward panel for 1, 2, 3 and 4 shown rewards, so smaller sets can be
        /// recentred.
        /// </summary>
        public float Position1;
        public float Position2;
        public float Position3;
        public float Position4;
        private float rewardPanelY;

        /// <summary>
        /// Reward N sits at StartX + N × Distance inside the panel.
        /// </summary>
        public float StartX;
        public float Distance;


        public override void OnInitialize()
        {
            base.OnInitialize();
            // btn_quit must already have been found by LoadContent when this runs.
            UIEventListener.Get(btn_quit).onClick = ClosePage;
        }

        /// <summary>
        /// 加载界面
        /// </summary>
        public override void LoadContent()
        {
            btn_quit = MMUIHelper.FindDeepChild(this.gameObject, "btn_quit").gameObject;
            rewardPanel = MMUIHelper.FindDeepChild(this.gameObject, "rewardPanel");
            bg_title = MMUIHelper.FindDeepChild(this.gameObject, "title_bg").gameObject;
            label_title = MMUIHelper.FindDeepChild<UILabel>(bg_title, "label_title");
            label_more = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_more");

            bossProgress = MMUIHelper.FindDeepChild<UISprite>(this.gameObject, "barSprite");

            label_progress = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "label_progress");

            label_damage = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "dmgCountLabel");

            label_curProgress = MMUIHelper.FindDeepChild<UILabel>(this.gameObject, "progressLabel");
        }

        /// <summary>
        /// 打开窗口后的效果显示
        /// </summary>
        /// <param name="hash"></param>
        /// <param name="windowInfoData"></param>
        public override void OnWindowOpen(System.Collections.Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            // Both stay hidden until SetBtnTrue runs through the Invoke at the end of this method.
            btn_quit.gameObject.SetActive(false);
            bg_title.SetActive(false);
            if (hash.ContainsKey("RewardList"))
            {
                List<CommonRewardData> rewardList = hash["RewardList"] as List<CommonRewardData>;
                // Only four rewards are ever displayed, so a longer list shows the extra hint
                // label.
                if (rewardList.Count > 4)
                {
                    label_more.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_97");//再通关更多关卡可获得更多奖励
                    rewardPanelY = -50;
                    label_more.gameObject.SetActive(true);
                }
                else
                {
                    rewardPanelY = -50;
                    label_more.gameObject.SetActive(false);
                }

                GenerateReward(rewardList);
            }
            int mBossProgress = 0;
            float fBossProgress = 0;
            if (hash.ContainsKey("progress"))
            {
                // Keeps one decimal of the percentage by truncation. For example, "0.12345" gives
                // 0.12345 × 1000 = 123.45, then 123, then 12.3, shown as "12.3%". The bar uses the
                // raw fraction.
                mBossProgress = (int)(float.Parse(hash["progress"].ToString()) * 10f * 100f);
                fBossProgress = mBossProgress / 10f;
                label_progress.text = fBossProgress.ToString() + "%";
                bossProgress.fillAmount = float.Parse(hash["progress"].ToString());
            }

            if (hash.ContainsKey("curProgress"))
            {
                // Same truncation with a "+" prefix. For example, 0.05 gives 50, then 5, shown as
                // "+5%".
                int mCurBossProgress = (int)(float.Parse(hash["curProgress"].ToString()) * 10f * 100f);
                float curBossProgress = mCurBossProgress / 10f;
                label_curProgress.text = "+" + curBossProgress.ToString() + "%";
            }

            if (hash.ContainsKey("totalDamage"))
            {               
                label_damage.text = hash["totalDamage"].ToString();
            }

            // Invoke looks the method up by name, so renaming SetBtnTrue would stop the button and
            // title from ever reappearing.
            Invoke("SetBtnTrue", 0.3f);
        }

        public void SetBtnTrue()
        {
            bg_title.SetActive(true);
            btn_quit.gameObject.SetActive(true);
        }
        public override void OnWindowClose(Hashtable hash)
        {
            base.OnWindowClose(hash);
        }


        #region EventResponse
        public void ClosePage(GameObject btn)
        {
            MMUIManager.Instance.CloseWindow("GuildBossAttendRewardPopup");
        }
        #endregion


        #region UIManage

        /// <summary>
        /// 返回所有的累计奖励
        /// </summary>
        public void GenerateReward(List<CommonRewardData> theList)
        {
            // Clears icons from any earlier opening so rewards do not pile up.
            MMUIHelper.DestroyAllChildren(rewardPanel);

            //调位置
            switch (theList.Count)
            {
                // Counts above four, and an empty list, fall to the default case and use
                // Position4.
                case 1:
                    rewardPanel.localPosition = new Vector3(Position1, rewardPanelY, 0);
                    break;
                case 2:
                    rewardPanel.localPosition = new Vector3(Position2, rewardPanelY, 0);
                    break;
                case 3:
                    rewardPanel.localPosition = new Vector3(Position3, rewardPanelY, 0);
                    break;
                case 4:
                    rewardPanel.localPosition = new Vector3(Position4, rewardPanelY, 0);
                    break;
                default:
                    rewardPanel.localPosition = new Vector3(Position4, rewardPanelY, 0);
                    break;
            }

            // 生成奖励
            for (int i = 0; i < (theList.Count >= 4 ? 4 : theList.Count); i++)
            {
                // Only the first four rewards are spawned. Each gets its slot index, which sets
                // both its delay and its x position.
                StartCoroutine(GenerateReward(theList[i], i));
            }
        }

        /// <summary>
        /// 生成一个奖励
        /// </summary>
        /// <param name="theReward"></param>
        /// <param name="i"></param>
        public IEnumerator GenerateReward(CommonRewardData theReward, int i)
        {
            // Staggers the icons. Slot 0 appears after 0.3 s and slot 3 after 0.35 × 3 + 0.3 =
            // 1.35 s.
            yield return new WaitForSeconds(0.35f * i + 0.3f);
            switch (theReward.RewardType)
            {
                // Currency-like rewards share the common prefab and are filled through IRewardSet.
                case CommonRewardType.Gold:
                case CommonRewardType.Diamond:
                case CommonRewardType.Honour:
                case CommonRewardType.Melten:
                case CommonRewardType.GuildGold:
                    {
                        GameObject rewardGameObj = GameObject.Instantiate(common) as GameObject;
                        rewardGameObj.transform.parent = rewardPanel.transform;
                        rewardGameObj.transform.localScale = Vector3.one;
                        rewardGameObj.transform.localPosition = new Vector3(StartX + i * Distance, 0, 0);
                        rewardGameObj.GetComponent<IRewardSet>().SetThisRewardInfo(theReward);
                        break;
                    }

                case CommonRewardType.Equip:
                    {
                        GameObject rewardGameObj = GameObject.Instantiate(equip) as GameObject;
                        rewardGameObj.transform.parent = rewardPanel.transform;
                        rewardGameObj.transform.localScale = Vector3.one;
                        rewardGameObj.transform.localPosition = new Vector3(StartX + i * Distance, 0, 0);
                        rewardGameObj.GetComponent<IRewardSet>().SetThisRewardInfo(theReward);
                        break;
                    }
                case CommonRewardType.GeniusFrag:
                    {
                        GameObject rewardGameObj = GameObject.Instantiate(genius) as GameObject;
                        rewardGameObj.transform.parent = rewardPanel.transform;
                        rewardGameObj.transform.localScale = Vector3.one;
                        rewardGameObj.transform.localPosition = new Vector3(StartX + i * Distance, 0, 0);
                        rewardGameObj.GetComponent<IRewardSet>().SetThisRewardInfo(theReward);
                        break;
                    }
                case CommonRewardType.Item:
                    {
                        GameObject rewardGameObj = GameObject.Instantiate(item) as GameObject;
                        rewardGameObj.transform.parent = rewardPanel.transform;
                        rewardGameObj.transform.localScale = Vector3.one;
                        rewardGameObj.transform.localPosition = new Vector3(StartX + i * Distance, 0, 0);
                        rewardGameObj.GetComponent<IRewardSet>().SetThisRewardInfo(theReward);
                        break;
                    }
                case CommonRewardType.Fashion:
                    {
                        GameObject rewardGameObj = GameObject.Instantiate(fashion) as GameObject;
                        rewardGameObj.transform.parent = rewardPanel.transform;
                        rewardGameObj.transform.localScale = Vector3.one;
                        rewardGameObj.transform.localPosition = new Vector3(StartX + i * Distance, 0, 0);
                        // Fashion prefabs are filled through FashionItemUI rather than IRewardSet.
                        rewardGameObj.GetComponent<FashionItemUI>().SetFashionItemInfo(theReward.fashion);

                        break;
                    }
                case CommonRewardType.FashionReward:
                    {
                        GameObject rewardGameObj = GameObject.Instantiate(fashion) as GameObject;
                        rewardGameObj.transform.parent = rewardPanel.transform;
                        rewardGameObj.transform.localScale = Vector3.one;
                        rewardGameObj.transform.localPosition = new Vector3(StartX + i * Distance, 0, 0);
                        // A fashion reward holds only a reward ID, so the fashion is resolved
                        // through FashionManager before display.
                        var theFasion = FashionManager.Instance.GetFashionByRewardId(theReward.FashionReward.RewardId);
                        rewardGameObj.GetComponent<FashionItemUI>().SetFashionItemInfo(theFasion);

                        break;
                    }
                case CommonRewardType.PetFrag:
                case CommonRewardType.Pet:
                    {
                        GameObject rewardGameObj = GameObject.Instantiate(pet) as GameObject;
                        rewardGameObj.transform.parent = rewardPanel.transform;
                        rewardGameObj.transform.localScale = Vector3.one;
                        rewardGameObj.transform.localPosition = new Vector3(StartX + i * Distance, 0, 0);
                        rewardGameObj.GetComponent<IRewardSet>().SetThisRewardInfo(theReward);
                        break;
                    }
                // Unlisted reward types spawn nothing, leaving their slot empty.
                default:
                    break;
            }
        }

        public IEnumerator CloseCount(float delay)
        {
            yield return new WaitForSeconds(delay);
        }
        #endregion


    }
}
