using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;

namespace IxdeZo.UI
{
    /// <summary>
    /// Hero creation window: one HeroTypeItemUI per hero type (children named after the type), a
    /// name input and the create button.
    /// </summary>
    public class CreateHeroWindowUI : MMUIBaseWindow
    {
        GameObject btn_create;
        GameObject btn_back;
        UIInput input_name;
        Dictionary<HeroType, HeroTypeItemUI> typeItems = new Dictionary<HeroType, HeroTypeItemUI>();

        HeroType selectedType = HeroType.Warrior;
        /// <summary>
        /// Set once the create request is on its way, so further clicks are ignored; Reset clears
        /// it.
        /// </summary>
        bool isCreating = false;

        #region Window Methods

        public override void LoadContent()
        {
            base.LoadContent();
            btn_create = MMUIHelper.FindDeepChild(gameObject, "btn_create").gameObject;
            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            input_name = MMUIHelper.FindDeepChild<UIInput>(gameObject, "input_name");

            foreach (HeroType type in Enum.GetValues(typeof(HeroType)))
            {
                typeItems[type] = MMUIHelper.FindDeepChild<HeroTypeItemUI>(gameObject, type.ToString());
            }
        }

        /// <summary>
        /// A type item selects its type; the create button asks AccountManager to check the
        /// waiting status, and the hero is created when a "CreateHero" key arrives on the
        /// "WaitingEvent" channel. The back button returns to the hero selection.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            foreach (KeyValuePair<HeroType, HeroTypeItemUI> pair in typeItems)
            {
                HeroType type = pair.Key;
                MMUIHelper.FindDeepChild<UILabel>(pair.Value.gameObject, "name").text = HeroUIUtil.GetHeroTypeDes(type);
                UIEventListener.Get(pair.Value.gameObject).onClick = (GameObject button) =>
                {
                    SelectType(type);
                };
            }

            UIEventListener.Get(btn_create).onClick = (GameObject button) =>
            {
                if (isCreating == false && GetHeroName().Length > 0)
                {
                    Singleton<AccountManager>.Instance.CheckWaitingStatus(true);
                }
            };

            UIEventListener.Get(btn_back).onClick = (GameObject button) =>
            {
                if (isCreating == false)
                {
                    Singleton<MMUIManager>.Instance.CloseWindow("CreateHeroWindow");
                    Singleton<MMUIManager>.Instance.OpenWindow("SelectHeroWindow");
                }
            };
        }

        /// <summary>
        /// The back button shows only when the account has a hero to go back to.
        /// </summary>
        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            SelectType(selectedType);
            btn_back.SetActive(User.Me.HeroBaseList.Count > 0);
        }

        public override void Reset()
        {
            base.Reset();
            isCreating = false;
        }

        #endregion

        #region EventHandler

        public override void InitEventListener()
        {
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "WaitingEvent");
            ServerManager.Instance.OnServerMessageEvent += OnServerMessage;
        }

        public override void RemoveEventListener()
        {
            Singleton<MessageManager>.Instance.RemoveListener(DataEventHandler, "WaitingEvent");
            ServerManager.Instance.OnServerMessageEvent -= OnServerMessage;
        }

        public void DataEventHandler(string key, Hashtable hash)
        {
            if (key == "CreateHero" && isCreating == false)
            {
                isCreating = true;
                Singleton<AccountManager>.Instance.CreateHero(selectedType, GetHeroName());
            }
        }

        /// <summary>
        /// A refused creation (AccountManager shows the server's error) lets the player try again.
        /// </summary>
        void OnServerMessage(string eventName, LitJson.JsonData data)
        {
            if (eventName == "createHero" && (bool)data["isSuccess"] == false)
            {
                isCreating = false;
            }
        }

        #endregion

        #region Fun

        /// <summary>
        /// Marks the chosen type's item as selected and every other item as not.
        /// </summary>
        void SelectType(HeroType type)
        {
            selectedType = type;
            foreach (KeyValuePair<HeroType, HeroTypeItemUI> pair in typeItems)
            {
                pair.Value.SetState(pair.Key == type);
            }
        }

        string GetHeroName()
        {
            return input_name.value.Trim();
        }

        #endregion
    }
}
