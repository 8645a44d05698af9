/*
 * Drives one row of the pet list in the totem slot picker: SetData fills the row from a pet, a
 * totem and a slot index, and the row's button puts that pet into the slot or takes it out.
 * Whether the pet counts as loaded is read from TotemManager.InsidePetIdList both when the label
 * and sprites are drawn and when the button is clicked, so the row's look and the action taken
 * follow the same test. After the totem is changed, a ChangeTotemPet message is cast on the
 * Adventure channel so the owning list can rebuild.
 */
using System;
using IxdeZo.Data;
using UnityEngine;
using XLua;

namespace IxdeZo.UI
{
    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class AdvChangePetItemUI : MonoBehaviour {

        /// <summary>
        /// Per-row payload handed to the loop scroll view; it carries the pet, the totem and the
        /// slot index that SetData later receives.
        /// </summary>
        public class ChangePetItemData : FensaVel.UI.LoopItemData
        {
            public PetInfo PetData;
            public TotemInfo TotemData;
            public int SlotId;

            public ChangePetItemData(PetInfo petData, TotemInfo totemData, int slotId)
            {
                PetData = petData;
                TotemData = totemData;
                SlotId = slotId;
            }
        }

        private UISprite _petIcon;
        private UISprite _petFrame;
        private UILabel _label_name;
        private UILabel _label_power;
        private GameObject _btn_loadOrUnload;
        private UILabel _label_load;
        private UILabel _label_bonus;

        private PetInfo _petInfo;

        private TotemInfo _totem;
        private int _slotId;

        /// <summary>
        /// Children are looked up and the click is wired once, when the component wakes, before any
        /// SetData call.
        /// </summary>
        private void Awake()
        {
            LoadContent();
            UIEventListener.Get(_btn_loadOrUnload).onClick = ChangePet;
        }

        private void LoadContent()
        {
            _petIcon = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(gameObject, "petIcon");
            _petFrame = FensaVel.UI.MMUIHelper.FindDeepChild<UISprite>(gameObject, "frame");
            _label_name = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_name");
            _label_power = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
            _btn_loadOrUnload = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_loadOrUnload").gameObject;
            _label_load = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(_btn_loadOrUnload, "label");
            _label_bonus = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_bonus");
        }

        public void SetData(TotemInfo totem,int slotId,PetInfo pet)
        {
            _totem = totem;
            _petInfo = pet;
            _slotId = slotId;
            // With a null pet the three fields are still stored, but no label or sprite is
            // updated.
            if(_petInfo != null)
            {
                _petIcon.spriteName = PetUIUtil.GetPetIconName(_petInfo);
                _petFrame.spriteName = PetUIUtil.GetPetFrameName(_petInfo);
                _label_name.text = _petInfo.LocalName;
                _label_power.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_56", _petInfo.FightPower);
                // The bonus passed to the format string is computed by TotemManager for this pet
                // together with this slot index.
                _label_bonus.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_57", Singleton<TotemManager>.Instance.GetPetTotemBonus(_petInfo,_slotId));
                // A pet in InsidePetIdList gets the LOCAL_TEXT_CS_58 label and the other button
                // sprite; NGUI's UIButton falls back to normalSprite after hover or press, so both
                // it and the UISprite are set to keep the idle look consistent.
                if (Singleton<TotemManager>.Instance.InsidePetIdList.Contains(_petInfo.PetID))
                {
                    _label_load.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_58");
                    _btn_loadOrUnload.GetComponent<UIButton>().normalSprite = "6.1_button_1";
                    _btn_loadOrUnload.GetComponent<UISprite>().spriteName = "6.1_button_1";
                }
                else
                {
                    _label_load.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_59");
                    _btn_loadOrUnload.GetComponent<UIButton>().normalSprite = "4.1_button_1_1";
                    _btn_loadOrUnload.GetComponent<UISprite>().spriteName = "4.1_button_1_1";
                }
            }
        }

        private void ChangePet(GameObject btn)
        {
            // A loaded pet is removed by passing null for the slot; any other pet is put into this
            // row's slot.
            if (Singleton<TotemManager>.Instance.InsidePetIdList.Contains(_petInfo.PetID))
            {
                _totem.ChangePet(_slotId, null);
            }
            else
            {
                _totem.ChangePet(_slotId, _petInfo);
            }
            // The popup listening for this key rebuilds its list, which reevaluates which pets
            // count as loaded.
            Singleton<MessageManager>.Instance.CastEvent("Adventure", "ChangeTotemPet");
        }
    }
}
