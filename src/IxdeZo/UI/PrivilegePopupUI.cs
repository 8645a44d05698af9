/*
 * Popup for browsing privilege levels and their rewards, where tempPrivilege is the level on
 * screen. RefreshUI, RefreshLabel and RefreshReward redraw the buttons and progress bar, the
 * description text and the reward icons for that level, and each call site runs all three in that
 * order. OnInitialize subscribes EventHandler to "Data" messages and wires the close, help, buy
 * and arrow buttons; OnDestroy removes that listener. OnWindowOpen picks the starting level,
 * redraws, and closes the popup right away if purchasing is off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using IxdeZo.Data;
using FensaVel.UI;

namespace IxdeZo.UI
{
    public class PrivilegePopupUI : MMUIBaseWindow
    {
        GameObject btn_close;
        GameObject btn_get;
        GameObject btn_finish;
        Transform rewardContent;
        UILabel label_title;

        GameObject spr_right;
        GameObject spr_left;

        GameObject nottop;
        GameObject istop;

        GameObject btn_buy;

        GameObject privilege_new;

        UILabel label_CVIP;
        UISprite spr_fill;
        UILabel label_leftMoney;
        UILabel label_NextVIP;
        UILabel label_fill;
        UILabel label_content;
        UILabel label_Vip_title;
        UILabel label_reward_title;

        GameObject btn_help;

        /// <summary>
        /// Level being viewed, used as the int key into PrivilegeRewardDic and
        /// PrivilegeDescribeDic; each arrow moves it by one.
        /// </summary>
        int tempPrivilege;
        /// <summary>
        /// The i-th reward icon sits at x = StartX + i * Distance; for i = 2 that is -214 + 280 =
        /// 66.
        /// </summary>
        private float  StartX = -214f,
            Distance = 140;
        /// <summary>
        /// Prefabs cloned by GenerateReward: common serves gold, diamond, honour and Melten; genius
        /// serves GeniusFrag; item serves Item.
        /// </summary>
        public GameObject common,genius,item;

        private bool isOpen = false;

        public PrivilegePopupUI() { }

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
        }
        
        /// <summary>
        /// Redraws only for the four listed keys and only while this object is active. A hidden
        /// popup catches up through OnWindowOpen when it next opens.
        /// </summary>
        public void EventHandler(string key, Hashtable hash)
        {
            if (key == "purchaseDiamond" || key == "PurchaseSuccesss" || key == "ReceiveVIP" || key == "vipValue")
            {
                if (this.gameObject.activeSelf)
                {
                    RefreshUI();
                    RefreshLabel();
                    RefreshReward();
                }
            }
        }
        public override void OnInitialize()
        {
            base.OnInitialize();
            this.Register("Data");
            UIEventListener.Get(btn_close).onClick = ClosePage;
            UIEventListener.Get(btn_help).onClick = VipValueHelper;
            UIEventListener.Get(btn_buy).onClick = (go) =>
            {
                Singleton<MMUIManager>.Instance.OpenWindow("EDPurchasePopup");
            };
            // The arrows do no bounds checks themselves. RefreshUI hides the left arrow at None
            // and the right arrow at PTop, which keeps clicks from stepping past either end.
            UIEventListener.Get(spr_left).onClick = (go) => {
                tempPrivilege--;
                RefreshUI();
                RefreshLabel();
                RefreshReward();
            };
            UIEventListener.Get(spr_right).onClick = (go) => {
                tempPrivilege++;
                RefreshUI();
                RefreshLabel();
                RefreshReward();
            };
        }

        public override void OnDestroy()
        {
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public override void OnWindowClose(Hashtable hash)
        {
            base.OnWindowClose(hash);
            isOpen = false;
        }

        public override void LoadContent()
        {

            nottop = MMUIHelper.FindDeepChild(gameObject, "nottop").gameObject;
            istop = MMUIHelper.FindDeepChild(gameObject, "istop").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_get = MMUIHelper.FindDeepChild(gameObject, "btn_get").gameObject;
            btn_finish = MMUIHelper.FindDeepChild(gameObject, "btn_finish").gameObject;
            rewardContent = MMUIHelper.FindDeepChild(gameObject, "rewardContent");
            spr_right = MMUIHelper.FindDeepChild(gameObject, "spr_right").gameObject;
            spr_left = MMUIHelper.FindDeepChild(gameObject, "spr_left").gameObject;
            btn_buy = MMUIHelper.FindDeepChild(gameObject, "btn_buy").gameObject;
            label_CVIP = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_CVIP");
            label_Vip_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_Vip_title");
            spr_fill = MMUIHelper.FindDeepChild<UISprite>(gameObject,"spr_fill");
            label_fill = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_fill");
            label_leftMoney = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_leftMoney");
            label_NextVIP = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_NextVIP");
            label_content = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_content");
            label_reward_title = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_reward_title");
            // The new-reward marker is looked up under btn_get rather than the whole window, so
            // btn_get must be found first.
            privilege_new = MMUIHelper.FindDeepChild(btn_get, "haveNew").gameObject;
            btn_help = MMUIHelper.FindDeepChild(gameObject, "btn_help").gameObject;
        }
        
        public void RefreshUI()
        {
            // Exactly one of istop and nottop shows, depending on whether the user's real
            // privilege has reached PTop.
            istop.gameObject.SetActive(Singleton<PrivilegeManager>.Instance.UserPrivilege >= UserPrivilegeType.PTop);
            nottop.gameObject.SetActive(Singleton<PrivilegeManager>.Instance.UserPrivilege<UserPrivilegeType.PTop);

            PrivilegeRewardInfo TempReward = Singleton<PrivilegeManager>.Instance.PrivilegeRewardDic[tempPrivilege];
            btn_get.SetActive(!TempReward.IsReceived);
            // The handler is reassigned on each refresh. The lambda reads tempPrivilege when
            // clicked, so it claims whichever level is on screen at that moment.
            UIEventListener.Get(btn_get).onClick = (go) =>
            {
                Singleton<PrivilegeManager>.Instance.ReceiveReward(tempPrivilege);
                
            };
            if (TempReward.IsCompleted)
            {
                btn_get.GetComponent<UISprite>().spriteName = "kuang_button_4";
                btn_get.GetComponent<UIButton>().normalSprite = "kuang_button_4";
            }
            else
            {
                btn_get.GetComponent<UISprite>().spriteName = "kuang_button_4_1";
                btn_get.GetComponent<UIButton>().normalSprite  = "kuang_button_4_1";
            }
            
            // btn_get and btn_finish follow the same IsReceived flag with opposite values, so
            // exactly one of them is visible.
            btn_finish.SetActive(TempReward.IsReceived);

            spr_left.SetActive(tempPrivilege != (int)UserPrivilegeType.None);
            spr_right.SetActive(tempPrivilege != (int)UserPrivilegeType.PTop);

            label_CVIP.text = "VIP" + Singleton<PrivilegeManager>.Instance.UserPrivilege.ToString();
            label_Vip_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_225",tempPrivilege.ToString());

            // The progress target is the user's real level plus one, capped at PTop, and it
            // ignores tempPrivilege. A user at level 2 sees progress toward 3 whichever level is
            // being browsed.
            int NextPrivilege = Singleton<PrivilegeManager>.Instance.UserPrivilege >= UserPrivilegeType.PTop ? (int)UserPrivilegeType.PTop : (int)Singleton<PrivilegeManager>.Instance.UserPrivilege + 1;
            // The fill is current money divided by the target level's TargetDiamond, done as
            // floats; 300 of 1000 gives 0.3.
            spr_fill.fillAmount = (int)Singleton<PrivilegeManager>.Instance.CurrentMoney * 1.0f / ((int)Singleton<PrivilegeManager>.Instance.PrivilegeDic[NextPrivilege].TargetDiamond * 1.0f);
            label_fill.text = Singleton<PrivilegeManager>.Instance.CurrentMoney.ToString() + "/" + Singleton<PrivilegeManager>.Instance.PrivilegeDic[NextPrivilege].TargetDiamond.ToString();
            label_leftMoney.text = ((int)Singleton<PrivilegeManager>.Instance.PrivilegeDic[NextPrivilege].TargetDiamond - (int)Singleton<PrivilegeManager>.Instance.CurrentMoney).ToString();
            label_NextVIP.text = "VIP" + NextPrivilege.ToString();
            label_reward_title.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_226", tempPrivilege.ToString());

            privilege_new.SetActive(TempReward.IsCompleted);
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // The slide-in tween replays only while EDPurchasePopup is not active, so the panel
            // does not animate again beneath it.
            if (!Singleton<MMUIManager>.Instance.GetWindow("EDPurchasePopup").IsActived)
            {
                TweenPosition t = MMUIHelper.FindDeepChild(gameObject, "bg").GetComponent<TweenPosition>();
                t.ResetToBeginning();
                t.PlayForward();
            }
            // The view starts one level above the user's own, clamped to PTop, so a user at 3
            // opens on 4. A user at None starts on None.
            tempPrivilege = (int)Singleton<PrivilegeManager>.Instance.UserPrivilege + 1;
            if (tempPrivilege > (int)UserPrivilegeType.PTop)
            {
                tempPrivilege = (int)UserPrivilegeType.PTop;
            }
            if (Singleton<PrivilegeManager>.Instance.UserPrivilege == UserPrivilegeType.None)
            {
                tempPrivilege = (int)UserPrivilegeType.None;
            }
            RefreshUI();
            RefreshLabel();
            RefreshReward();
            // When purchasing is closed, a message is shown and the popup closes itself, after the
            // refreshes above have already run.
            if (!Singleton<SDKPayMentManager>.Instance.IsPurchaseOpen)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_648"));
                ClosePage(this.gameObject);
            }
        }

        public void RefreshLabel()
        {
            label_content.transform.parent.GetComponent<UIScrollView>().ResetPosition();
            string getValue = string.Empty;
            // Every description line gets a trailing CRLF, and an empty list leaves the label
            // empty.
            foreach (var item in Singleton<PrivilegeManager>.Instance.PrivilegeDescribeDic[tempPrivilege])
            {
                getValue += item;
                getValue += "\r\n";
            }
            label_content.text = getValue;
        }

        public void RefreshReward()
        {
            // Old icons are destroyed first so that switching levels does not pile icons from the
            // previous level onto the new ones.
            MMUIHelper.DestroyAllChildren(rewardContent);
            List<CommonRewardData> rewardList = Singleton<PrivilegeManager>.Instance.PrivilegeRewardDic[tempPrivilege].RewardList;
            for (int i = 0; i < rewardList.Count; i++)
            {
                GenerateReward(rewardList[i], i);
            }
           
        }


        /// <summary>
        /// i only chooses the horizontal slot. A reward type outside these cases creates nothing
        /// but still uses up its slot, which leaves a gap.
        /// </summary>
        public void GenerateReward(CommonRewardData theReward, int i)
        {
            switch (theReward.RewardType)
            {
                case CommonRewardType.Gold:
                case CommonRewardType.Diamond:
                case CommonRewardType.Honour:
                case CommonRewardType.Melten:
                    {
                        // Each case clones its prefab under rewardContent at unit scale, gives the
                        // reward to its IRewardSet, and opens the reward tips on click; only the
                        // prefab differs between cases.
                        GameObject go = GameObject.Instantiate(common) as GameObject;
                        go.transform.parent = rewardContent.transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.localPosition = new Vector3(StartX + i * Distance, 0, 0);
                        go.GetComponent<IRewardSet>().SetThisRewardInfo(theReward);
                        UIEventListener.Get(go).onClick = (obj) =>
                        {
                            RewardHelper.ShowCommonRewardTips(theReward);
                        };
                    }
                    break;
                case CommonRewardType.GeniusFrag:
                    {
                        GameObject go = GameObject.Instantiate(genius) as GameObject;
                        go.transform.parent = rewardContent.transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.localPosition = new Vector3(StartX + i * Distance, 0, 0);
                        go.GetComponent<IRewardSet>().SetThisRewardInfo(theReward);
                        UIEventListener.Get(go).onClick = (ob) =>
                        {
                            RewardHelper.ShowCommonRewardTips(theReward);
                        };
                    }
                    break;
                case CommonRewardType.Item :
                    {
                        GameObject go = GameObject.Instantiate(item) as GameObject;
                        go.transform.parent = rewardContent.transform;
                        go.transform.localScale = Vector3.one;
                        go.transform.localPosition = new Vector3(StartX + i * Distance, 0, 0);
                        go.GetComponent<IRewardSet>().SetThisRewardInfo(theReward);
                        UIEventListener.Get(go).onClick = (obj) =>
                        {
                            RewardHelper.ShowCommonRewardTips(theReward);
                        };
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// EDPurchasePopup is closed along with this popup, so a purchase window opened from
        /// btn_buy closes too.
        /// </summary>
        public void ClosePage(GameObject btn)
        {
            Singleton<MMUIManager>.Instance.CloseWindow("PrivilegePopup");
            Singleton<MMUIManager>.Instance.CloseWindow("EDPurchasePopup");

        }


        void VipValueHelper(GameObject btn) {
            string inputString = LocalizationHelper.FormatString("LOCAL_TEXT_CS_649");
            MessageHelper.ShowNormalText(inputString,LocalizationHelper.FormatString("LOCAL_TEXT_CS_650"));
        }
    }
}
