/*
 * Lays out one row of the red-pack result list. The row has a sender name coloured by hero type,
 * an optional VIP medal placed just after the name, the message in an emotion label, and, for
 * red-pack lines, a RedPackMsgUI card inside the content frame. InitializeChatColumn can run again
 * on the same row, so it first removes the previous label children and card. It then sizes the
 * content frame and the row's own sprite from the measured text. Clicking the sender name opens a
 * simple info view built from the sender's UUID.
 */
using System;
using UnityEngine;
using IxdeZo.Data;
using FensaVel.UI; 

namespace IxdeZo.UI {
    public class RedPackColumnUI : MonoBehaviour {

        GameObject senderName;
        GameObject senderMedal;
        GameObject contentK;
        public GameObject contentLabel;
        GameObject vipLabel;
        public GameObject redPackMsg;

        ChatLineData thisChatData;

        /// <summary>
        /// Fixed local X of the sender name, from which the medal position is computed.
        /// </summary>
        int SenderNameAnchorX = -320;
        int MaxContentKAnchorX = 300;

        /// <summary>
        /// Widgets are found in Awake so that UpdateDepth and InitializeChatColumn can use them.
        /// </summary>
        void Awake() {
            LoadContent();
        }
        
        public void LoadContent() {
            senderName = MMUIHelper.FindDeepChild(gameObject, "SenderName").gameObject;
            senderMedal = MMUIHelper.FindDeepChild(gameObject, "Medal").gameObject;
            contentK = MMUIHelper.FindDeepChild(gameObject, "ContentK").gameObject;
            contentLabel = MMUIHelper.FindDeepChild(gameObject, "ContentLabel").gameObject;
			vipLabel = MMUIHelper.FindDeepChild(gameObject, "VipLabel").gameObject;

            UIEventListener.Get(senderName).onClick = OnSenderNameClick;
        }

        /// <summary>
        /// Sprites sit one above rootDepth and labels two above, so text draws over its frames.
        /// </summary>
        public void UpdateDepth(int rootDepth) {
            senderName.GetComponent<UISprite>().depth = rootDepth + 1;
            senderMedal.GetComponent<UISprite>().depth = rootDepth + 1;
            contentK.GetComponent<UISprite>().depth = rootDepth + 1;
            contentLabel.GetComponent<UILabel>().depth = rootDepth + 2;
            vipLabel.GetComponent<UILabel>().depth = rootDepth + 2;
        }

        void OnSenderNameClick(GameObject button) {
            FriendInfo uMember = new FriendInfo();
            uMember.UUID = thisChatData.SenderUUID;

            FriendsManager.Instance.ShowSimpleInfo(uMember, 2);
        }
        
        public void InitializeChatColumn(ChatLineData chatData) {
            
            thisChatData = chatData;
            // The newline replacement writes into the passed ChatLineData object itself, so the
            // stored line stays single-line afterwards.
            chatData.Content = chatData.Content.Replace("\n", " ");
            
            // Clearing the label's children and any RedPackMsgUI cards from the last fill keeps a
            // reused row from stacking old content.
            MMUIHelper.DestroyAllChildren(contentLabel.transform);
            foreach (RedPackMsgUI oldPack in contentK.GetComponentsInChildren<RedPackMsgUI>(true)) {
                Destroy(oldPack.gameObject);
            }
            senderName.GetComponent<UILabel>().text = chatData.SenderName;
            // Any hero type not listed keeps the name colour from the previous fill.
            switch (chatData.SenderHeroType) {
                case HeroType.Archer:
                    senderName.GetComponent<UILabel>().color = new Color(184f / 255, 1f, 156f / 255);
                    break;
                case HeroType.Knight:
                    senderName.GetComponent<UILabel>().color = new Color(1f, 234f / 255, 94f / 255);
                    break;
                case HeroType.Mage:
                    senderName.GetComponent<UILabel>().color = new Color(94f / 255, 234f / 255, 1f);
                    break;
                case HeroType.Warrior:
                    senderName.GetComponent<UILabel>().color = new Color(1f, 113f / 255, 113f / 255);
                    break;
                default:
                    break;
            }

            senderMedal.SetActive(true);
            // A user level of 0 hides the medal. Any other value shows it with "VIP" followed by
            // the level, so level 3 gives "VIP3".
            switch ((int)chatData.SendUserLevel) {
                case 0:
                    senderMedal.SetActive(false);
                    break;
                default:
                    senderMedal.SetActive(true);
                    vipLabel.GetComponent<UILabel>().text = "VIP" + chatData.SendUserLevel;
                    break;
            }

            // The medal X is the name anchor plus half the name's printed width plus 5. For
            // example, a name 200 wide gives -320 + 100 + 5 = -215.
            int medalX = SenderNameAnchorX + (int)(senderName.GetComponent<UILabel>().TextLength.x / 2);
            medalX += 5;
            senderMedal.transform.localPosition = new Vector3(medalX, senderMedal.transform.localPosition.y, senderMedal.transform.localPosition.z);

            int contentkX = medalX + 65;
            if (chatData.SendUserLevel == 0) { contentkX -= 65; }

            int width = 410;
            int strWidth = chatData.Content.Length;

            int rowwidth = width;
            contentLabel.GetComponent<UIEmotionLabel>().width = rowwidth;

            // The text is set, rendered through ShowEmotionLabel, and then cleared. The TotalWidth
            // and TotalHeight read below come from that rendering.
            contentLabel.GetComponent<UIEmotionLabel>().text = chatData.Content;
            contentLabel.GetComponent<UIEmotionLabel>().ShowEmotionLabel();
            contentLabel.GetComponent<UIEmotionLabel>().text = string.Empty;

            // The frame is 30 wider and 20 taller than the text, and the row sprite is 4 taller
            // than the frame. For example, text of 300 by 40 gives a 330 by 60 frame and a 64-high
            // row.
            contentK.GetComponent<UISprite>().width = contentLabel.GetComponent<UIEmotionLabel>().TotalWidth + 30;
            contentK.GetComponent<UISprite>().height = contentLabel.GetComponent<UIEmotionLabel>().TotalHeight + 20;
            base.transform.gameObject.GetComponent<UISprite>().height = contentK.GetComponent<UISprite>().height + 4;

            // Red-pack lines get a card parented to the frame at scale 1. Without text the card
            // sits 24.2 below the frame origin and the frame grows by 9. With text it sits a
            // further text height down and the frame grows by 34. In both cases the row is made 50
            // taller than the frame.
            if (chatData.chatLineType == ChatLineTypeEnum.redpack) {
                GameObject newmsg = GameObject.Instantiate(redPackMsg);
                newmsg.transform.parent = contentK.transform;
                newmsg.transform.localScale = new Vector3(1, 1, 1);

                newmsg.GetComponent<RedPackMsgUI>().Init(chatData);

                if (chatData.Content == string.Empty) {
                    newmsg.transform.localPosition = new Vector3(0, -24.2f, 0);
                    contentK.GetComponent<UISprite>().height += 9;
                    base.transform.gameObject.GetComponent<UISprite>().height = contentK.GetComponent<UISprite>().height + 50;
                }
                else {
                    newmsg.transform.localPosition = new Vector3(0, -24.2f - contentLabel.GetComponent<UIEmotionLabel>().TotalHeight, 0);
                    contentK.GetComponent<UISprite>().height += 34;
                    base.transform.gameObject.GetComponent<UISprite>().height = contentK.GetComponent<UISprite>().height + 50;
                }

                // For red-pack lines the frame is at least 450 wide.
                if (contentK.GetComponent<UISprite>().width < 450) {
                    contentK.GetComponent<UISprite>().width = 450;
                }
            }

            contentLabel.GetComponent<UIEmotionLabel>().CheckEmotionCut();

            
            // The frame is tinted (179, 211, 255 out of 255) when the sender name equals the local
            // hero's name, and white otherwise.
            if (thisChatData.SenderName == User.Me.CurHero.UserHeroName) {
                contentK.GetComponent<UISprite>().color = new Color(179.0f / 255, 211.0f / 255, 1, 1);
            }
            else {
                contentK.GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
            }
            
        }
        
    }

}
