/*
 * A window is shown when the local player opens a red pack. It plays a Spine "open" animation and
 * reveals the background when it finishes. It fills the sender, message, the player's share and
 * overall progress from ChatRoomDataManager.waitingPack. The player's diamond count selects which
 * of three result objects is visible and may trigger a claim request. The pack's log list feeds a
 * looping scroll view of names and diamond amounts. LoadContent must have assigned the fields
 * before OnInitialize and OnWindowOpen use them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI; 
using Spine;

namespace IxdeZo.UI {

    /// <summary>
    /// 玩家打开、查看红包窗口
    /// </summary>
    public class RedPackOpenPopupUI : MMUIBaseWindow {
        
        GameObject closeBtn;
        UISprite heroHeadIcon;
        UILabel nameLabel;
        UILabel contentLabel;
        GameObject myDiamond;
        UILabel myDiamondLabel;
        GameObject packEndTag;
        GameObject tooManyTag;
        UILabel statusLabel;
        LoopScrollView logScrollView;

        SkeletonAnimation openAnimation;
        GameObject bg;

        private static Spine.AnimationState.CompleteDelegate ccb;


        public override void OnInitialize() {
            base.OnInitialize();
            UIEventListener.Get(closeBtn).onClick = OnButtonClick;
        }
        
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData) {
            base.OnWindowOpen(hash, windowInfoData);
            // Content is filled before the animation starts, so it is ready when the background is
            // revealed.
            RefreshUI();

            // The background stays hidden while "open" plays once on track 0.
            bg.SetActive(false);
            openAnimation.gameObject.SetActive(true);
            openAnimation.Reset();
            openAnimation.state.SetAnimation(0, "open", false);
            // cb must be assigned before the lambda below can capture it. On completion that
            // lambda hides the animation, shows the background and unsubscribes itself, so
            // handlers from earlier openings do not accumulate.
            Spine.AnimationState.CompleteDelegate cb = (state, trackIndex, loopCount) => { };
            cb = (state, trackIndex, loopCount) => {
                openAnimation.gameObject.SetActive(false);
                bg.SetActive(true);
                openAnimation.state.Complete -= cb;
            };
            openAnimation.state.Complete += cb;
        }

        public override void LoadContent() {
            closeBtn  = MMUIHelper.FindDeepChild(gameObject, "closebtn").gameObject;
            heroHeadIcon = MMUIHelper.FindDeepChild(gameObject, "heroheadIcon").gameObject.GetComponent<UISprite>();
            nameLabel = MMUIHelper.FindDeepChild(gameObject, "namelabel").gameObject.GetComponent<UILabel>();
            contentLabel = MMUIHelper.FindDeepChild(gameObject, "contentLabel").gameObject.GetComponent<UILabel>();

            myDiamond = MMUIHelper.FindDeepChild(gameObject, "getTag").gameObject;
            myDiamondLabel = MMUIHelper.FindDeepChild(gameObject, "getLabel").gameObject.GetComponent<UILabel>();
            packEndTag = MMUIHelper.FindDeepChild(gameObject, "overLabel").gameObject;
            tooManyTag = MMUIHelper.FindDeepChild(gameObject, "timeZeroLabel").gameObject;

            statusLabel = MMUIHelper.FindDeepChild(gameObject, "statusLabel").gameObject.GetComponent<UILabel>();
            logScrollView = MMUIHelper.FindDeepChild(gameObject, "recordScroll").gameObject.GetComponent<LoopScrollView>();

            openAnimation = MMUIHelper.FindDeepChild(gameObject, "redpocketSpine").gameObject.GetComponent<SkeletonAnimation>();
            bg = MMUIHelper.FindDeepChild(gameObject, "bg").gameObject;
        }

        /// <summary>
        /// Dispatches on the clicked object's name, and only "closebtn" has an action.
        /// </summary>
        public void OnButtonClick(GameObject btn) {
            switch(btn.name){
                case "closebtn" :
                    MMUIManager.Instance.CloseWindow("RedPackOpenPopup");
                    break;
                default:
                    break;
            }
        }

        public void RefreshUI() {
            LuckyPackState data = ChatRoomDataManager.Instance.waitingPack;

            // Any hero type not listed keeps the previous head sprite.
            switch (data.SenderHeroType) {
                case HeroType.Archer:
                    heroHeadIcon.spriteName = "ding_2_3";
                    break;
                case HeroType.Warrior:
                    heroHeadIcon.spriteName = "ding_2_2";
                    break;
                case HeroType.Mage:
                    heroHeadIcon.spriteName = "ding_2_4";
                    break;
                case HeroType.Knight:
                    heroHeadIcon.spriteName = "ding_2_1";
                    break;
                default:
                    break;
            }
            string tag = string.Empty;
            switch(data.RedPackType){
                case RedPackTypeEnum.small:
                    tag = LocalizationHelper.FormatString("LOCAL_TEXT_CS_513");
                    break;
                case RedPackTypeEnum.middle:
                    tag = LocalizationHelper.FormatString("LOCAL_TEXT_CS_512");
                    break;
                case RedPackTypeEnum.large:
                    tag = LocalizationHelper.FormatString("LOCAL_TEXT_CS_511");
                    break;
                default:
                    break;
            }
            nameLabel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_91", data.SenderName, tag);
            
            contentLabel.text = data.Content;

            // A MyDiamondCount of 0 shows packEndTag and -1 shows tooManyTag. Any other value
            // shows the player's share and requests the diamonds, but only while isDiamondGet is
            // false.
            if (data.MyDiamondCount == 0) {
                myDiamond.SetActive(false);
                packEndTag.SetActive(true);
                tooManyTag.SetActive(false);
            }
            else if(data.MyDiamondCount == -1){
                myDiamond.SetActive(false);
                packEndTag.SetActive(false);
                tooManyTag.SetActive(true);
            }
            else {
                myDiamond.SetActive(true);
                packEndTag.SetActive(false);
                tooManyTag.SetActive(false);
                if (!data.isDiamondGet) {
                    ChatRoomDataManager.Instance.GetRedPackDiamond(data.RedPackID, data.MyDiamondCount);
                }
            }
            
            // The four values, in order, are attenders so far, attender total, diamonds given out
            // and pack total. They are passed as format arguments of the status text.
            string[] contentItem = new string[4] { 
                data.curAttenderCount.ToString() , 
                data.AttenderTotal.ToString() , 
                data.curDiamondOut.ToString() , 
                data.RedPackTotal.ToString() 
            };

            statusLabel.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_514" ,contentItem);

            RefreshLogScroll();
        }

        void RefreshLogScroll() {

            List<LoopItemData> listdata = new List<LoopItemData>();
            // Each log entry is wrapped in a RedPackLogData, and OnInitMemberData fills a row's
            // "name" and "diamondNumLabel" children from it.
            List<LuckyPackLog> loglist = ChatRoomDataManager.Instance.waitingPack.LogList;

            for (int i = 0; i < loglist.Count; i ++ ) {
                RedPackLogData data = new RedPackLogData(loglist[i]);
                listdata.Add(data);
            }

            logScrollView.gameObject.GetComponent<LoopScrollView>().CommonInitOrReset(listdata, OnInitMemberData);
        }


        private void OnInitMemberData(LoopItemObject member, LoopItemData itemData) {

            // This cast holds because RefreshLogScroll builds the list only from RedPackLogData.
            RedPackLogData data = itemData as RedPackLogData;
            
            string name = data.packData.Name;
            string diamond = data.packData.DiamondNum.ToString(); 
            
            GameObject obj = member.widget.gameObject;

            MMUIHelper.FindDeepChild(obj, "name").gameObject.GetComponent<UILabel>().text = name;
            MMUIHelper.FindDeepChild(obj, "diamondNumLabel").gameObject.GetComponent<UILabel>().text =  diamond;
        }
        
    }
}
