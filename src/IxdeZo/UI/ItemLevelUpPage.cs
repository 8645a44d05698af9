/*
 * Handles the pet level-up item panel: the level text, the experience bar, the four feed item
 * slots and a button that levels the pet up once through PetManager. It listens on
 * MessageManager's "Data" channel from Awake to OnDestroy. When a "PetUpOneLevel" message arrives
 * while the page is active, it replays a fade on the outer object. Awake wires the button, so
 * btn_levelUp must already be found when base.Awake returns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class ItemLevelUpPage : BasePetItemPage
    {
        UILabel label_level;
        GameObject btn_levelUp;
        GameObject haveNew;
        UISprite fillContent;
        UILabel label_fill;

        GameObject outer;

        GameObject feed1;
        GameObject feed2;
        GameObject feed3;
        GameObject feed4;
        /// <summary>
        /// An ordered list, not a dictionary: the position i decides which feed item a slot shows.
        /// </summary>
        List<GameObject> PetFeedDic = new List<GameObject>();

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(new MessageDelegate(EventHandler), type);
        }

        public void Obsolete()
        {
        }

        public void EventHandler(string key, Hashtable hash)
        {
            if (!gameObject.activeSelf)
                return;

            if(key != "PetUpOneLevel")
                return;

            ShowLevelUpEffect();
        }

        protected override void Awake()
        {
            base.Awake();
            UIEventListener.Get(btn_levelUp).onClick = LevelUpOne;
            Register("Data");
        }

        private void OnDestroy()
        {
            Singleton<MessageManager>.Instance.RemoveListener(new MessageDelegate(EventHandler), "Data");
        }

        public override void LoadContent()
        {
            label_level = gameObject.FindDeepChild<UILabel>("label_level");
            label_fill = gameObject.FindDeepChild<UILabel>("label_fill");
            fillContent = gameObject.FindDeepChild<UISprite>("fillContent");
            btn_levelUp = gameObject.FindDeepChild("btn_levelUp").gameObject;
            haveNew = btn_levelUp.FindDeepChild("haveNew").gameObject;

            outer = gameObject.FindDeepChild("outer").gameObject;

            feed1 = gameObject.FindDeepChild("feed1").gameObject;
            feed2 = gameObject.FindDeepChild("feed2").gameObject;
            feed3 = gameObject.FindDeepChild("feed3").gameObject;
            feed4 = gameObject.FindDeepChild("feed4").gameObject;

            PetFeedDic.Add(feed1);
            PetFeedDic.Add(feed2);
            PetFeedDic.Add(feed3);
            PetFeedDic.Add(feed4);
        }

        public override void SetPet(PetInfo pet)
        {
            base.SetPet(pet);
        }

        public override void RefreshUI()
        {
            label_level.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_117", ThisPetInfo.CurrentLevel.ToString());
            if (ThisPetInfo.IsPetLevelAvailable)
            {
                haveNew.SetActive(true);
            }
            else
            {
                haveNew.SetActive(false);
            }

            // -1 means there is no next level, so the bar is shown full with a localized text.
            if (ThisPetInfo.NextLevelUpNum == -1)
            {
                fillContent.fillAmount = 1;
                label_fill.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_221");
            }
            else
            {
                // Experience within the current level is total exp minus the amount reached at the
                // current level, shown against the next level's requirement. With CurExp 150, 100
                // at the current level and 200 for the next, the bar is 0.25 and the text reads
                // "50/200".
                var currentNum = ThisPetInfo.CurExp - PetManager.Instance.GetLevelUpNum(ThisPetInfo.CurrentLevel);
                fillContent.fillAmount = currentNum * 1.0f / PetManager.Instance.GetLevelNum(ThisPetInfo.CurrentLevel + 1);
                label_fill.text = $"{currentNum.ToString()}/{PetManager.Instance.GetLevelNum(ThisPetInfo.CurrentLevel + 1).ToString()}";
            }


            for (int i = 0; i < PetFeedDic.Count; i++)
            {
                // Slot i shows item ID 30 + i, so the four slots show IDs 30 to 33.
                var info = ItemManager.Instance.GetItemInfoByID(30 + i);
                PetFeedDic[i].GetComponent<FeedDetailUI>().SetPetFeed(info, ThisPetInfo);
            }
        }

        /// <summary>
        /// 显示升级动画
        /// </summary>
        public void ShowLevelUpEffect()
        {
            var fade = outer.GetComponent<TweenAlpha>();
            // Resetting first replays the fade from its start, even when an earlier play has not
            // finished.
            fade.ResetToBeginning();
            fade.PlayForward();
        }

        public void LevelUpOne(GameObject btn)
        {
            // This only sends the request. The fade is started by the "PetUpOneLevel" message, not
            // here.
            PetManager.Instance.PetLevelUpOne(ThisPetInfo);
        }
    }
}
