/*
 * Main genius screen: a fixed set of slot objects, each with a SelectGeniusUI, plus buttons to the
 * handbook, the genius store page and back to the castle. SetGeniusList first marks every slot
 * locked with a requirement text, then fills the unlocked slots from the hero's slot dictionary.
 * It runs on open and on "Data" events about fragments or equipping. Separately, NewLogicManager
 * events toggle the new markers on the two buttons. Both subscriptions are made in OnInitialize
 * and dropped in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using IxdeZo.UI;
using System.Collections.Generic;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    public class GeniusWindowUI : MMUIBaseWindow
    {

        GameObject btn_geniusHandBook;
        GameObject btn_getGenius;
        GameObject btn_back;
        [SerializeField]
        GameObject[] GeniusList;

        GameObject handBook_haveNew;
        GameObject getGenius_haveNew;

        public void HandleNewLogicChange(string key)
        {
            if (key == "NewGeniusLogicDataChange"||key=="NewStoreReward")
            {
                RefreshNewLogic();
            }
        }

        void RefreshNewLogic()
        {
            // Both markers are cleared first, then each is turned on only when its own
            // NewLogicManager flag is set.
            handBook_haveNew.SetActive(false);
            getGenius_haveNew.SetActive(false);
            NewLogicManager logic = Singleton<NewLogicManager>.Instance;
            if (logic.HaveNewGenius)
            {
                handBook_haveNew.SetActive(true);
            }
            
            if(logic.HasNewStoreReward)
            { 
                getGenius_haveNew.SetActive(true);
            }
        }

        public override void LoadContent()
        {
            base.LoadContent();

            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            btn_geniusHandBook = MMUIHelper.FindDeepChild(gameObject, "btn_allGenius").gameObject;
            btn_getGenius = MMUIHelper.FindDeepChild(gameObject, "btn_getGenius").gameObject;
            handBook_haveNew = MMUIHelper.FindDeepChild(btn_geniusHandBook, "haveNew").gameObject;
            getGenius_haveNew = MMUIHelper.FindDeepChild(btn_getGenius, "haveNew").gameObject;

            GameObject bg = MMUIHelper.FindDeepChild(gameObject, "bg").gameObject;

		}

        public override void OnInitialize()
        {
            base.OnInitialize();
            Register("Data");

            UIEventListener.Get(btn_geniusHandBook).onClick = GotoHandBookPage;
            UIEventListener.Get(btn_getGenius).onClick = GotoGetGeniusPage;
            UIEventListener.Get(btn_back).onClick = ClosePage;

            // Paired with the removal in OnDestroy; that removal keeps the singleton from calling
            // into a destroyed window.
            Singleton<NewLogicManager>.Instance.NewLogicEvent+=HandleNewLogicChange;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            SetGeniusList();
            RefreshNewLogic();
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            Singleton<NewLogicManager>.Instance.NewLogicEvent-=HandleNewLogicChange;
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
        }

        public void Register(string type)
        {
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
        }

        public void Obsolete()
        {
        }

        public void EventHandler(string key, Hashtable hash)
        {
            if (!this.gameObject.activeSelf)
                return;

            // Any other key on the "Data" channel is ignored here.
            if (key == "GeFragChange" || key == "UnEquipGenius"||key=="EquipGenius")
            {
                SetGeniusList();
            }
        }

        public void SetGeniusList()
        {
            // Slot keys are 1-based: list index i reads key i + 1. Every key from 1 to
            // UnlockedGeniusNum must be present in this dictionary.
            Dictionary<int, GeniusInfo> unlockedGenius = User.Me.CurHero.GeniusSlotInfo;
            //显示解锁的天赋
            List<string> emptyDesList = GetEmptyDesList();
            // Resetting every slot to locked first means that slots beyond UnlockedGeniusNum keep
            // the locked page with their requirement text.
            for (int i = 0; i < GeniusList.Length; i++)
            {
                GeniusList[i].GetComponent<SelectGeniusUI>().SetLocked();
                GeniusList[i].GetComponent<SelectGeniusUI>().SetEmptyDes(emptyDesList[i]);
            }
            for (int i = 0; i < User.Me.CurHero.UnlockedGeniusNum; i++)
            {
                // SetGeniusInfo switches the slot back to the unlocked page. A null value there
                // shows the empty, selectable state.
                GeniusList[i].GetComponent<SelectGeniusUI>().SetGeniusInfo(unlockedGenius[i + 1], i + 1);
            }

        }

        /// <summary>
        /// Builds six requirement texts, three stage-based and three rebirth-based. Texts whose
        /// condition is already met come before those that are not, and each group keeps its
        /// written order. With MaxStage 70 and ReBornLevel 1, the stage 20 and 63 texts and the
        /// rebirth 1 text come first, followed by stage 123, rebirth 2 and rebirth 3.
        /// </summary>
        private List<string> GetEmptyDesList()
        {
            List<string> unlockedList = new List<string>();
            List<string> lockedList = new List<string>();
            
            (((int)Singleton<IxdeZo.Data.GameStatisticsData>.Instance.MaxStage >= 20) ? unlockedList : lockedList).Add(IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_577", 20));
            (((int)Singleton<IxdeZo.Data.GameStatisticsData>.Instance.MaxStage >= 60) ? unlockedList : lockedList).Add(IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_577", 63));
            (((int)Singleton<IxdeZo.Data.GameStatisticsData>.Instance.MaxStage >= 120) ? unlockedList : lockedList).Add(IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_577", 123));
            (((int)Singleton<IxdeZo.Data.UpgradeManager>.Instance.ReBornLevel >= 1) ? unlockedList : lockedList).Add(IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_578", 1));
            (((int)Singleton<IxdeZo.Data.UpgradeManager>.Instance.ReBornLevel >= 2) ? unlockedList : lockedList).Add(IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_578", 2));
            (((int)Singleton<IxdeZo.Data.UpgradeManager>.Instance.ReBornLevel >= 3) ? unlockedList : lockedList).Add(IxdeZo.LocalizationHelper.FormatString("LOCAL_TEXT_CS_578", 3));
			List<string> retList = new List<string>(); 

			foreach (string s in unlockedList) {
				retList.Add (s);
			}
			foreach (string s in lockedList) {
				retList.Add (s);
			}

			return retList;

        }


        void GotoHandBookPage(GameObject button)
        {
            Singleton<MMUIManager>.Instance.OpenWindow("GeniusHandBookWindow");

            return;
        }
        void GotoGetGeniusPage(GameObject button)
        {
            // Opens the store on its genius page and passes GeniusWindow as the source.
            Singleton<MMUIManager>.Instance.OpenWindow("StoreWindow", MMUIHelper.Hash("Page","Genius","Source","GeniusWindow"));
            return;
        }

        public void ClosePage(GameObject btn)
        {
            // After this window closes, the castle window is opened.
            Singleton<MMUIManager>.Instance.CloseWindow("GeniusWindow");
            Singleton<MMUIManager>.Instance.OpenWindow("CastleWindow");
        }
    }
}
