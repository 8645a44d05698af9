/*
 * Hero selection window with four banners that show the player's heroes or empty slots. Selecting
 * a hero shows its 3D model and six attribute bars. On open, the banners get their click handlers
 * and data first, and then the first hero is selected if one exists. Pressing start asks
 * AccountManager to check waiting status; a later "SelectHero" key on "WaitingEvent" fades the
 * screen, selects the hero and opens the loading popup. Hero models are created once per type and
 * reused.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using System;


namespace IxdeZo.UI
{
    public class SelectHeroWindowUI : MMUIBaseWindow
    {
        GameObject btn_start;
        UILabel label_power;
        Transform six_int;
        Transform six_str;
        Transform six_agi;
        Transform six_luck;
        Transform six_spi;
        Transform six_sta;

        GameObject modelBg;
        Dictionary<HeroType, GameObject> model_heroes = new Dictionary<HeroType, GameObject>();

        /// <summary>
        /// Fixed at four; LoadContent fills them from children named banner1 to banner4.
        /// </summary>
        GameObject[] charBanners = new GameObject[4]; //最多展示四个角色


        /// <summary>
        /// Set by SelectExistedHero and read for the model, the attribute bars and the final
        /// selection.
        /// </summary>
        HeroBaseData baseHeroData;//当前选择的HeroBaseData
        /// <summary>
        /// Set once the start has begun and cleared by Reset.
        /// </summary>
        bool enterGame = false;

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_start).onClick = (GameObject a) => 
            {
                // Ignored once entry has started, so another click cannot repeat the request.
                if (enterGame == false)
                {
                    Singleton<AccountManager>.Instance.CheckWaitingStatus(false);
                }
            };
            
        }
        #region EventHandler
        public override void InitEventListener()
        {
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "WaitingEvent");
        }

        public override void RemoveEventListener()
        {
                Singleton<MessageManager>.Instance.RemoveListener(DataEventHandler, "WaitingEvent");
        }

        public void DataEventHandler(string key, Hashtable hash)
        {
            // Only this key on the channel starts the game; other keys are ignored.
            if (key == "SelectHero")
            {
                StartGame(null);
            }
        }
        #endregion

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // Handlers and banner data are set before the first selection, because
            // SelectExistedHero reads the hero data from the banner.
            ResetBannerEvent();
            RefreshUI();
            if (User.Me.HeroBaseList.Count > 0)
            {
                // Banner 0 holds the first hero, so it is selected by default; with no heroes,
                // nothing is selected.
                SelectExistedHero(charBanners[0]);
            }
        }
        #region Window Methods

        public override void LoadContent()
        {
            btn_start = MMUIHelper.FindDeepChild(gameObject, "startButton").gameObject;
            label_power = MMUIHelper.FindDeepChild<UILabel>(gameObject,"label_power");
            modelBg = MMUIHelper.FindDeepChild(gameObject, "modelBg").gameObject;

            for (int i = 0; i < charBanners.Length; i++)
            {
                charBanners[i] = (MMUIHelper.FindDeepChild(gameObject, "banner" + (i + 1))).gameObject;
            }

            Transform trans = MMUIHelper.FindDeepChild(gameObject, "six_j");

            six_int = trans.FindChild("six_int");
            six_str = trans.FindChild("six_str");
            six_agi = trans.FindChild("six_agi");
            six_luck = trans.FindChild("six_luck");
            six_spi = trans.FindChild("six_spi");
            six_sta = trans.FindChild("six_sta");

        }

        public void ResetBannerEvent()
        {
            for (int i = 0; i < charBanners.Length; i++)
            {
                // Banners below the hero count select a hero, and the rest open the creation
                // window; with two heroes, the first two select and the last two create.
                if (i < User.Me.HeroBaseList.Count)
                {
                    UIEventListener.Get(charBanners[i]).onClick = SelectExistedHero;
                }
                else
                {
                    UIEventListener.Get(charBanners[i]).onClick = CreateNewHero;
                }
            }        
        }

        #region Fun
        void CreateNewHero(GameObject button)
        {
            Singleton<MMUIManager>.Instance.OpenWindow("CreateHeroWindow");
        }

        void SelectExistedHero(GameObject button)
        {
            // Every banner is reset to the unselected sprite before the clicked one is
            // highlighted.
            for (int i = 0; i < charBanners.Length; i++)
            {
                charBanners[i].GetComponent<UISprite>().spriteName = "xuanze_button_1_2";
                charBanners[i].GetComponent<UIButton>().normalSprite = "xuanze_button_1_2";
            }

            button.GetComponent<UISprite>().spriteName = "xuanze_button_1_1";
            button.GetComponent<UIButton>().normalSprite = "xuanze_button_1_1";
            baseHeroData = button.GetComponent<HeroBanner>().ThisHeroBaseData;
            label_power.text = baseHeroData.UserHeroPower;

            RefreshModels();
            RefreshSixValue();
        }

        void RefreshModels()
        {
            HeroType myType = (HeroType)Enum.Parse(typeof(HeroType), baseHeroData.HeroType);
            // Every HeroType is visited, so the chosen one is shown and all the others are hidden.
            foreach (HeroType type in Enum.GetValues(typeof(HeroType)))
            {
                SelectModel(type, myType == type);
            }
        }

        void SelectModel(HeroType h_type,bool isShow)
        {
            if (isShow == true)
            {
                // The first show of a type builds its model and caches it, and later shows
                // reactivate the cached model.
                if (model_heroes.ContainsKey(h_type) == true)
                {
                    model_heroes[h_type].SetActive(true);
                }
                else
                {
                    GameObject model = ModelShowHelper.CreateHeroShowModel(h_type);
                    model.transform.SetParent(modelBg.transform);
                    model.transform.localScale = new Vector3(350F, 350F, 350f);
                    model.transform.localPosition = new Vector3(0, -191f, -500f);
                    model.transform.localRotation = Quaternion.Euler(0f, -180f, 0f);
                    model_heroes.Add(h_type, model);
                }
                // Dragging now acts on the visible model, and the chosen hero's fashion is applied
                // on every show because different heroes of one type share a model.
                modelBg.GetComponent<Wellavia.DragModel>().DragedModel = model_heroes[h_type];
                model_heroes[h_type].GetComponent<IxdeZo.Fashion.FashionCpt>().SetFashion(baseHeroData.GetFashionInfo(),0);
            }
            else
            {
                // A type that was never shown has no model yet, so there is nothing to hide.
                if (model_heroes.ContainsKey(h_type) == true)
                {
                    model_heroes[h_type].SetActive(false);
                }
                
            }
        }

        void RefreshSixValue()
        {
            int level = int.Parse(baseHeroData.UserHeroLevel);
            // The attribute scale grows with level: at level 10 it is 19 + 14.45 + 4 = 37.45, so a
            // strength of 30 gives a bar value of about 0.80.
            float levelUpHeroAttr = 0.19f * level * level + 1.445f * level + 4;

            six_int.GetComponent<SixValueUI>().SetValue(((float)baseHeroData.Intelligence) / levelUpHeroAttr);
            six_str.GetComponent<SixValueUI>().SetValue(((float)baseHeroData.Strength) / levelUpHeroAttr);
            six_agi.GetComponent<SixValueUI>().SetValue(((float)baseHeroData.Agility) / levelUpHeroAttr);
            six_luck.GetComponent<SixValueUI>().SetValue(((float)baseHeroData.Luck) / levelUpHeroAttr);
            six_spi.GetComponent<SixValueUI>().SetValue(((float)baseHeroData.Spirit) / levelUpHeroAttr);
            six_sta.GetComponent<SixValueUI>().SetValue(((float)baseHeroData.Stamina) / levelUpHeroAttr);
        }

        void StartGame(GameObject button)
        {
            enterGame = true;

            // OpenLoadingPopup runs by name through Invoke, 0.3 seconds later, the same value that
            // is passed to the fade.
            global::UI.UIScripts.AlphaMaskTransition.Create().SimpleFadeInOut(0.3f);

            Invoke("OpenLoadingPopup", 0.3f);
        }

        void OpenLoadingPopup()
        {
            Singleton<AccountManager>.Instance.SelectHero(baseHeroData);
            Singleton<MMUIManager>.Instance.OpenWindow("LoadingPopup");
        }
        #endregion

        public override void Reset()
        {
            base.Reset();
            // Lets the start button work again when the window is reused.
            enterGame = false;
        }
        #endregion

        #region UI Methods


        void RefreshUI()
        {
            // Banners past the hero count get null, which draws them as empty or locked.
            for (int i = 0; i < charBanners.Length; i++)
            {
                if (i < User.Me.HeroBaseList.Count)
                {
                    charBanners[i].GetComponent<HeroBanner>().SetInfo(User.Me.HeroBaseList[i]);
                }
                else
                {
                    charBanners[i].GetComponent<HeroBanner>().SetInfo(null);
                }
            }
        }
        #endregion
    }
}
