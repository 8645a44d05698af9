/*
 * Drives the guild window with two tabs: one browses and searches guilds to join, and the other
 * fills in a new guild's name, description, badge and entry rule. LoadContent finds every widget
 * by child name. OnInitialize then wires the button handlers to those widgets and subscribes
 * EventHandler to "Data" messages, a subscription that OnDestroy removes. Opening the window shows
 * the creation cost and asks GuildDataManager for the join list, which is drawn when a
 * "RefreshGuildList" message comes back. A badge picked in a separate popup arrives as a
 * "ChooseAnGuildIcon" message and sets curBadgeID, which the create request reads later.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using FensaVel;


namespace IxdeZo.UI
{
    public class GuildCreateJoinWindowUI : MMUIBaseWindow
    {
        //<ui_codegen_var name="badgeIcon" type="UISprite" members="UseOnlyPath=true"/>
        private UISprite CreateGuildBadge;
        //<ui_codegen_var name="btn_join" type="GameObject" />
        private GameObject btn_join;
        //<ui_codegen_var name="btn_create" type="GameObject" />
        private GameObject btn_create;
        //<ui_codegen_var name="SearchGuild" type="UIInput" members="UseOnlyPath=true"/>
        private UIInput searchInput;
        //<ui_codegen_var name="btn_search" type="GameObject" />
        private GameObject btn_search;
        //<ui_codegen_var name="btn_back" type="GameObject" />
        private GameObject btn_back;
        //<ui_codegen_var name="ChangeBtn" type="GameObject" members="UseOnlyPath=true"/>
        private GameObject btn_refresh;
        //<ui_codegen_var name="btn_chooseBadge" type="GameObject" />
        private GameObject btn_chooseBadge;
        //<ui_codegen_var name="inputName" type="UIInput" members="UseOnlyPath=true"/>
        private UIInput guildNameInput;
        //<ui_codegen_var name="inputDes" type="UIInput" members="UseOnlyPath=true"/>
        private UIInput guildDesInput;
        //<ui_codegen_var name="needpowerinput" type="UIInput" members="UseOnlyPath=true"/>
        private UIInput guildPowerNeedInput;
        //<ui_codegen_var name="option1" type="GameObject" />
        private GameObject btn_acceptAll;
        //<ui_codegen_var name="option2" type="GameObject" />
        private GameObject btn_acceptNone;
        //<ui_codegen_var name="option3" type="GameObject" />
        private GameObject btn_needPower;
        //<ui_codegen_var name="btn_createGuild" type="GameObject" />
        private GameObject btn_createGuild;
        //<ui_codegen_var name="GuildScroll" type="GameObject" members="UseOnlyPath=true"/>
        private GameObject guildScroll;
        //<ui_codegen_var name="JoinGuild" type="GameObject" members="UseOnlyPath=true"/>
        private GameObject joinPage;
        //<ui_codegen_var name="CreateGuild" type="GameObject" members="UseOnlyPath=true"/>
        private GameObject createPage;
        //<ui_codegen_var name="diamondNum" type="UILabel" members="UseOnlyPath=true"/>
        private UILabel diamondNeed;

        //GuildInfoShowBar prefab
        //<ui_codegen_var name="GuildInfoShowPrefeb" type="GameObject" />
        public GameObject GuildInfoShowPrefeb;

        /// <summary>
        /// Badge number sent with a create request. It starts at 1 and changes only when a
        /// "ChooseAnGuildIcon" message names one of the eight sprite names listed in EventHandler.
        /// </summary>
        private int curBadgeID = 1;
        /// <summary>
        /// Entry rule sent with a create request. It stays default(TermsOfEntry) until one of the
        /// three option buttons is clicked.
        /// </summary>
        private TermsOfEntry curEntryMode;

        /// <summary>
        /// Rows currently shown in the guild list. GuildScrollRefresh empties and refills it but
        /// never creates it, so it has to be non-null by the time that runs.
        /// </summary>
        public List<GameObject> ShowBarList;

        private static Dictionary<string, int> cit;

        public override void OnInitialize()
        {
            base.OnInitialize();
            // Pairs with the RemoveListener call in OnDestroy; both use the same handler and the
            // same "Data" type.
            Register("Data");
            
            // Every button field used here is only set in LoadContent, so these assignments rely
            // on it having run first. Assigning onClick replaces any earlier handler rather than
            // adding another one.
            UIEventListener.Get(btn_back).onClick = OnBackButtonClick;
            
            UIEventListener.Get(btn_join).onClick = ChangeToJoinPart;
            UIEventListener.Get(btn_create).onClick = ChangeToCreatePart;
            UIEventListener.Get(btn_search).onClick = OnSearchGuildBtnClick;
            UIEventListener.Get(btn_refresh).onClick = OnRefreshGuildBtnClick;
            UIEventListener.Get(btn_chooseBadge).onClick = OnChooseBadgeBtnClick;

            // The three entry-rule options act as one radio group: each handler shows its own
            // check mark, hides the other two and sets curEntryMode.
            UIEventListener.Get(btn_acceptAll).onClick = SetToggleA;
            UIEventListener.Get(btn_acceptNone).onClick = SetToggleB;
            UIEventListener.Get(btn_needPower).onClick = SetToggleC;

            UIEventListener.Get(btn_createGuild).onClick = OnCreateGuildBtnClick;
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);

            // 1000 is the fallback shown when the settings list has no "CreateGuildCost" entry.
            // OnCreateGuildBtnClick repeats the same lookup and default, so the two must be
            // changed together.
            float costNum = 1000f;//数值配表处理，客户端暂且提出来处理
            // The loop does not stop at a match, so if several entries carry that name, the last
            // one wins.
            foreach(var item in MonoSingleton<LocalData>.Instance.GuildCommonSettingList)
            {
                if(item.ValueDescribe == "CreateGuildCost")
                {
                    costNum = item.CostValue;
                }
            }
            
            diamondNeed.text = costNum.ToString();

            // Only requests the list. The rows are drawn by GuildScrollRefresh when the
            // "RefreshGuildList" message reaches EventHandler.
            Singleton<GuildDataManager>.Instance.RefreshJoinGuildList();
        }

        public override void OnDestroy()
        {
            // Removes the subscription made through Register in OnInitialize, so the destroyed
            // window stops receiving messages.
            Singleton<MessageManager>.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        public override void LoadContent()
        {
            // Each lookup searches by child name anywhere under this window, so renaming a child
            // in the prefab stops the matching line from finding it.
            CreateGuildBadge = MMUIHelper.FindDeepChild(gameObject, "badgeIcon").gameObject.GetComponent<UISprite>();
            btn_join = MMUIHelper.FindDeepChild(gameObject, "btn_join").gameObject;
            btn_create = MMUIHelper.FindDeepChild(gameObject, "btn_create").gameObject;
            searchInput = MMUIHelper.FindDeepChild(gameObject, "SearchGuild").gameObject.GetComponent<UIInput>();
            btn_search = MMUIHelper.FindDeepChild(gameObject, "btn_search").gameObject;
            btn_back = MMUIHelper.FindDeepChild(gameObject, "btn_back").gameObject;
            btn_refresh = MMUIHelper.FindDeepChild(gameObject, "ChangeBtn").gameObject;
            btn_chooseBadge = MMUIHelper.FindDeepChild(gameObject, "btn_chooseBadge").gameObject;
            guildNameInput = MMUIHelper.FindDeepChild(gameObject, "inputName").gameObject.GetComponent<UIInput>();
            guildDesInput = MMUIHelper.FindDeepChild(gameObject, "inputDes").gameObject.GetComponent<UIInput>();
            guildPowerNeedInput = MMUIHelper.FindDeepChild(gameObject, "needpowerinput").gameObject.GetComponent<UIInput>();
            btn_acceptAll = MMUIHelper.FindDeepChild(gameObject, "option1").gameObject;
            btn_acceptNone = MMUIHelper.FindDeepChild(gameObject, "option2").gameObject;
            btn_needPower = MMUIHelper.FindDeepChild(gameObject, "option3").gameObject;
            btn_createGuild = MMUIHelper.FindDeepChild(gameObject, "btn_createGuild").gameObject;
            joinPage = MMUIHelper.FindDeepChild(gameObject, "JoinGuild").gameObject;
            createPage = MMUIHelper.FindDeepChild(gameObject, "CreateGuild").gameObject;
            guildScroll = MMUIHelper.FindDeepChild(gameObject, "GuildScroll").gameObject;
            diamondNeed = MMUIHelper.FindDeepChild(gameObject, "diamondNum").gameObject.GetComponent<UILabel>();
        }

        public void Register(string type)
        {
            // EventHandler is the single callback for this type and tells messages apart by their
            // key.
            Singleton<MessageManager>.Instance.AddListener(EventHandler, type);
        }

        public void Obsolete()
        {
        }

        public void EventHandler(string key, Hashtable hash)
        {
            // Messages that arrive while the window is hidden are ignored, so the badge and the
            // guild rows only update while it is showing.
            if (this.gameObject.activeSelf)
            {
                if (key == "ChooseAnGuildIcon")
                {
                    // The picture takes any name sent. The switch below maps only the eight listed
                    // sprite names to IDs 1 to 8 and leaves curBadgeID unchanged for any other
                    // name.
                    CreateGuildBadge.spriteName = hash["newValue"].ToString();
                    switch (hash["newValue"].ToString())
                    {
                        case "5.8_tb_1":

                            curBadgeID = 1;

                            break;
                        case "5.8_tb_2":                                                        
                            
                            curBadgeID = 2;                            

                            break;
                        case "5.8_tb_3":                            
                            
                            curBadgeID = 3;

                            break;
                        case "5.8_tb_4":

                            curBadgeID = 4;

                            break;
                        case "5.8_tb_5":

                            curBadgeID = 5;                            

                            break;
                        case "5.8_tb_6":

                            curBadgeID = 6;

                            break;
                        case "5.8_tb_7":

                            curBadgeID = 7;

                            break;
                        case "5.8_tb_8":

                            curBadgeID = 8;

                            break;

                        default:
                            break;
                    }
                }

                if (key == "RefreshCreateJoinWindow")
                {
                }

                if (key == "RefreshGuildData")
                {
                }

                // The only key here that rebuilds the guild rows.
                if(key == "RefreshGuildList")
                {
                    GuildScrollRefresh();
                }
            }
        }

        

        void OnBackButtonClick(GameObject btn)
        {
            // Going back takes two separate manager calls: close this window, then open the castle
            // window.
            Singleton<MMUIManager>.Instance.CloseWindow("GuildCreateJoinWindow");
            Singleton<MMUIManager>.Instance.OpenWindow("CastleWindow");
        }

        void ChangeToJoinPart(GameObject btn)
        {
            
            joinPage.SetActive(true);
            createPage.SetActive(false);
            
            // Restyles the two tab buttons so that the tab of the visible page looks selected.
            SetButtonState(btn_join, true);
            SetButtonState(btn_create, false);            
        }

        void ChangeToCreatePart(GameObject btn)
        {

            joinPage.SetActive(false);
            createPage.SetActive(true);

            SetButtonState(btn_join, false);
            SetButtonState(btn_create, true);
        }

        void SetToggleA(GameObject btn)
        {
            // Each option button needs a child named "tik" that serves as its check mark.
            btn_acceptAll.transform.FindChild("tik").gameObject.SetActive(true);
            btn_acceptNone.transform.FindChild("tik").gameObject.SetActive(false);
            btn_needPower.transform.FindChild("tik").gameObject.SetActive(false);

            curEntryMode = TermsOfEntry.ReceiveAll;
        }

        void SetToggleB(GameObject btn)
        {
            btn_acceptAll.transform.FindChild("tik").gameObject.SetActive(false);
            btn_acceptNone.transform.FindChild("tik").gameObject.SetActive(true);
            btn_needPower.transform.FindChild("tik").gameObject.SetActive(false);

            curEntryMode = TermsOfEntry.ReceiveNone;

        }

        void SetToggleC(GameObject btn)
        {
            btn_acceptAll.transform.FindChild("tik").gameObject.SetActive(false);
            btn_acceptNone.transform.FindChild("tik").gameObject.SetActive(false);
            btn_needPower.transform.FindChild("tik").gameObject.SetActive(true);

            curEntryMode = TermsOfEntry.NeedPower;
        }

        void OnCreateGuildBtnClick(GameObject btn)
        {
            // Read again on every click, so the diamond check uses the settings as they stand at
            // that moment.
            float needGold = 1000f;

            foreach (var item in MonoSingleton<LocalData>.Instance.GuildCommonSettingList)
            {
                if (item.ValueDescribe == "CreateGuildCost")
                {
                    needGold = item.CostValue;
                }
            }

            // Name, description, entry rule and power requirement are copied into locals here, so
            // editing the fields after this click does not change what the confirm action sends.
            string name = guildNameInput.label.text;
            string des = guildDesInput.label.text;
            TermsOfEntry entryway = curEntryMode;
            int needpower = int.Parse(guildPowerNeedInput.label.text);

            // The checks run in a fixed order and stop at the first failure, each with its own
            // message: forbidden words in the name, then in the description, then blanks or other
            // symbols in the name, then an empty name, then too few diamonds.
            if (Singleton<RandomNameManager>.Instance.IsNameContainForbiddenWord(name))
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_590"));
                // Name not allowed, show error UI.
                return;
            }
            if (Singleton<RandomNameManager>.Instance.IsNameContainForbiddenWord(des))
            {
                // Name not allowed, show error UI.
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_591"));
                return;
            }

            if (Singleton<RandomNameManager>.Instance.IsNameContainBlankOrSomeOhterSymbol(name))
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_592"));
                // Name not allowed, show error UI.
                return;
            }


            // This comes after the word and symbol checks, so an empty name is only reported if
            // those checks accept it.
            if (name == string.Empty)
            {
                // Not provide a valid name, show error UI.
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_593"));
                return;
            }

            // The diamond count is truncated to an int and compared with the float cost; with a
            // cost of 1000, a balance of 999 is rejected and 1000 passes.
            if ((int)User.Me.CurHero.Diamond < needGold)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_594"));
                return;
            }


            // Nothing is sent yet; the request runs only if the player confirms the popup. The
            // other values were copied at click time, but curBadgeID is read from the field when
            // the action runs.
            Action acttion = () =>
            {
                Singleton<GuildDataManager>.Instance.AskToCreateGuild(name, curBadgeID, entryway, needpower, des);
            };

            string tips = LocalizationHelper.FormatString("LOCAL_TEXT_CS_595");
            // The popup receives its text under "content" and the confirm callback under
            // "action_yes".
            Singleton<MMUIManager>.Instance.OpenWindow(
                "NormalMessagePopup", MMUIHelper.Hash(
                    "content", tips,
                    "action_yes", acttion
            ));
        }

        void OnSearchGuildBtnClick(GameObject btn)
        {
            string name = searchInput.label.text;

            // Only the forbidden-word check applies to searches; an empty search text is passed on
            // as it is.
            if (Singleton<RandomNameManager>.Instance.IsNameContainForbiddenWord(name))
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_596"));
                // Name not allowed, show error UI.
                return;
            }

            Singleton<GuildDataManager>.Instance.SearchGuild(name);
        }

        void OnRefreshGuildBtnClick(GameObject btn)
        {            
            // Like OnWindowOpen, this only asks for new data; the rows change when
            // "RefreshGuildList" arrives.
            Singleton<GuildDataManager>.Instance.RefreshJoinGuildList();                
        }

        void OnChooseBadgeBtnClick(GameObject btn)
        {            
            Singleton<MMUIManager>.Instance.OpenWindow("ChooseGuildBadgePopup");
        }

        void GuildScrollRefresh()
        {
            int i;
            // Unity defers Destroy to the end of the frame, so old rows can still exist briefly
            // while the new ones are added. Clearing the list drops the references right away.
            for (i = 0; i < ShowBarList.Count; i++)
            {
                Destroy(ShowBarList[i]);
            }
            ShowBarList.Clear();

            // One row is made per entry of CurShowDataList, so an empty list leaves the scroll
            // area empty.
            for (i = 0; i < Singleton<GuildDataManager>.Instance.CurShowDataList.Count; i++)
            {
                GameObject newBar = (GameObject)Instantiate(GuildInfoShowPrefeb);
                newBar.GetComponent<GuildInfoShowBarUI>().InitGuildInfoShowBar(Singleton<GuildDataManager>.Instance.CurShowDataList[i]);
                // Setting transform.parent keeps the world position and scale, so scale and local
                // position are reset afterwards to place the row inside "itemParent".
                newBar.transform.parent = guildScroll.transform.FindChild("itemParent");
                newBar.transform.localScale = new Vector3(1, 1, 1);

                // Rows stack downwards 210 units apart, starting at y = 186: index 0 sits at 186,
                // index 1 at -24 and index 2 at -234.
                newBar.transform.localPosition = new Vector3(-324f, (float)186 - 210f * (i), 0);

                ShowBarList.Add(newBar);
            }
        }

        void SetButtonState(GameObject obj, bool isActive)
        {
            // Both the sprite and UIButton.normalSprite are set, so the button keeps the chosen
            // look when NGUI returns it to its normal state after a hover or press.
            if(isActive)
            {
                obj.GetComponent<UISprite>().spriteName = "5.7_button_1";
                obj.GetComponent<UIButton>().normalSprite = "5.7_button_1";
                obj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                obj.GetComponent<UISprite>().spriteName = "5.7_button_2";
                obj.GetComponent<UIButton>().normalSprite = "5.7_button_2";
                // An unselected tab gets a muted grey-blue label instead of the white one used for
                // the selected tab.
                obj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().color = new Color(0.49411765f, 0.56078434f, 0.69411767f, 1f);
            }
        }
    }
}
