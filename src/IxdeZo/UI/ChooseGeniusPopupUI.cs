/*
 * A popup for choosing which genius fills one hero slot. It opens with a "SlotId" entry in its
 * hash. It shows that slot's current genius in the curGenius row and lists every unequipped genius
 * of the current hero in a LoopScrollView. Each row is given the slot id, so its button targets
 * that slot. The popup listens on the "Data" channel and rebuilds both parts on "EquipGenius" and
 * "UnEquipGenius" while it is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using FensaVel.UI;
using IxdeZo.Utils;

using IxdeZo.Data;
using IxdeZo.Stage;
namespace IxdeZo.UI
{
    public class ChooseGeniusPopupUI : MMUIBaseWindow
    {
        private GameObject btn_close;

        private LoopScrollView geniusLoop;
        private ChangeGeniusItemUI curGenius;

        int slotId;

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Relies on LoadContent having already filled btn_close.
            UIEventListener.Get(btn_close).onClick = ClosePage; 
        }

        public override void InitEventListener()
        {
            base.InitEventListener();
            Singleton<MessageManager>.Instance.AddListener(this.EventHandler, "Data");
        }

        public override void RemoveEventListener()
        {
            base.RemoveEventListener();
            Singleton<MessageManager>.Instance.RemoveListener(this.EventHandler, "Data");            
        }

        public override void LoadContent()
        {
            base.LoadContent();
            this.btn_close = MMUIHelper.FindDeepChild(this.gameObject, "btn_close").gameObject;

            geniusLoop = MMUIHelper.FindDeepChild<LoopScrollView>(this.gameObject, "contentPanel");
            curGenius = MMUIHelper.FindDeepChild<ChangeGeniusItemUI>(this.gameObject, "curGenius");
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
        }

        public void EventHandler(string key, Hashtable hash)
        {
            // Events are ignored while the popup is hidden. OnWindowOpen refreshes again when it
            // is given a SlotId.
            if (this.gameObject.activeSelf)
            {
                if (key == "EquipGenius" || key == "UnEquipGenius")
                {
                    RefreshCurGenius();
                    RefreshAvailableGenius();
                }
            }
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Without a "SlotId" key the popup keeps the previous slot id and contents and
            // refreshes nothing. The value must be a boxed int, or the cast throws.
            if (hash.ContainsKey("SlotId"))
            {
                slotId = (int)hash["SlotId"];
                RefreshCurGenius();
                RefreshAvailableGenius();
            }
            
        }

        private void RefreshCurGenius()
        {
            GeniusInfo tempGenius = User.Me.CurHero.GeniusSlotInfo[slotId]; 
            curGenius.SetGeniusInfo(tempGenius,slotId);
        }
      
        private void ClosePage(GameObject button)
        {

            Singleton<MMUIManager>.Instance.CloseWindow("ChooseGeniusPopup");


        }

        private void RefreshAvailableGenius()
        {
            List<LoopItemData> tempAvailable = new List<LoopItemData>();
            // Geniuses equipped in any slot are left out. The one in this slot is shown separately
            // in curGenius.
            List<GeniusInfo> tempGenius = User.Me.CurHero.GeniusList.FindAll(genius => { return genius.IsEquiped == false; });
            for (int i = 0; i < tempGenius.Count; i++)
            {
                GeniusInfo gInfo = tempGenius[i];
                ChangeGeniusItemUI.ChangeGeniusItemData Data = new ChangeGeniusItemUI.ChangeGeniusItemData(gInfo);
                tempAvailable.Add(Data);
            }
            this.geniusLoop.CommonInitOrReset(tempAvailable, this.OnInitGeniusData);
        }

        private void OnInitGeniusData(LoopItemObject geniusObj, LoopItemData itemData)
        {
            ChangeGeniusItemUI.ChangeGeniusItemData tempData = itemData as ChangeGeniusItemUI.ChangeGeniusItemData;
            ChangeGeniusItemUI geniusItem = geniusObj.widget.GetComponent<ChangeGeniusItemUI>();
            geniusItem.SetGeniusInfo(tempData.GeniusData,slotId);
        }
    }
}
