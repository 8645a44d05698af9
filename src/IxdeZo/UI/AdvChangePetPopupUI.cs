/*
 * Lists the pets that can go into one slot of a totem and keeps that list current while the popup
 * is open. OnWindowOpen reads the totem and slot index from the open hashtable and builds the
 * list, and every ChangeTotemPet message on the Adventure channel rebuilds it. OnInitPetData binds
 * each row's data to its AdvChangePetItemUI, and the choice itself is made by that row's button.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using UnityEngine;
using XLua;

namespace IxdeZo.UI
{
    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class AdvChangePetPopupUI : FensaVel.UI.MMUIBaseWindow {

        private GameObject _btn_close;

        private FensaVel.UI.LoopScrollView _petItemScrollView;
        private GameObject _noPetDes;

        private int _slotId;
        private TotemInfo _totem;

        public override void LoadContent()
        {
            base.LoadContent();
            _btn_close = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            _petItemScrollView = FensaVel.UI.MMUIHelper.FindDeepChild<FensaVel.UI.LoopScrollView>(gameObject, "changePetList");
            _noPetDes = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "des_noPet").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(_btn_close).onClick = Close;
        }

        public override void OnWindowOpen(Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            _totem = hash["TotemData"] as TotemInfo;
            // The unboxing cast throws if "Slot" is missing or not an int; the value is later used
            // as an index into InsidePetList.
            _slotId = (int)hash["Slot"];
            RefreshChangePetItemList();
        }

        public override void InitEventListener()
        {
            // Listens to the whole Adventure channel; DataEventHandler ignores every key except
            // ChangeTotemPet.
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Adventure");
        }

        private void DataEventHandler(string key, Hashtable hash)
        {
            if(key == "ChangeTotemPet")
            {
                RefreshChangePetItemList();
            }
        }

        private void RefreshChangePetItemList()
        {
            List<FensaVel.UI.LoopItemData> lst = new List<FensaVel.UI.LoopItemData>();
            // Starts from the hero's pets whose IDs are not in InsidePetIdList, so pets counted as
            // loaded are left out.
            var canLoadList = User.Me.CurHero.MyPetInfoList.FindAll((pet) =>
            {
                return !Singleton<TotemManager>.Instance.InsidePetIdList.Contains(pet.PetID);
            });
            // The pet already in this slot, if any, is put first and its row shows the unload
            // state; with free pets A and B and pet C in the slot, the order is C, A, B.
            if (_totem.InsidePetList[_slotId] != null)
            {
                canLoadList.Insert(0, _totem.InsidePetList[_slotId]);
            }

            for (int i = 0; i < canLoadList.Count; ++i)
            {
                var pet = canLoadList[i];
                var ItemData = new AdvChangePetItemUI.ChangePetItemData(pet,_totem,_slotId);
                lst.Add(ItemData);
            }
            // The empty-state text shows only when no pet is free and the slot is empty.
            _noPetDes.SetActive(lst.Count == 0);
            _petItemScrollView.CommonInitOrReset(lst, OnInitPetData);
        }

        private void OnInitPetData(FensaVel.UI.LoopItemObject petObj, FensaVel.UI.LoopItemData itemData)
        {
            var petData = itemData as AdvChangePetItemUI.ChangePetItemData;
            var petItem = petObj.widget.GetComponent<AdvChangePetItemUI>();
            petItem.SetData(petData.TotemData, petData.SlotId,petData.PetData);
        }

        private void Close(GameObject btn)
        {
            Singleton<FensaVel.UI.MMUIManager>.Instance.CloseWindow("AdvChangePetPopup");
        }
    }
}
