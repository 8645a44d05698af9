/*
 * Drives a ranking popup with six tabs (power, bonus, stage, PVP, guild, guild battle), each
 * pairing a button with a rank page. LoadContent resolves buttons and pages by child name, and
 * OnInitialize wires the close button and every button in the serialized array to ChoosePage and
 * subscribes EventHandler to "Data" messages. Choosing a tab highlights its button, shows its page
 * and asks a manager for that ranking. When the matching response message arrives, EventHandler
 * refreshes that page if its tab is still selected. Opening the window selects the power tab.
 */
using UnityEngine;
using System.Collections;
using System;
using FensaVel.UI;
using IxdeZo.Data;
using XLua;

namespace IxdeZo.UI
{
    /// <summary>
    /// These XLua attributes let this class's methods be patched from Lua and the type be called
    /// from Lua.
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class EDTotalRankPopup : MMUIBaseWindow
    {
        /// <summary>
        /// Tab buttons, resolved by child name in LoadContent.
        /// </summary>
        private GameObject btn_power;
        private GameObject btn_bonus;
        private GameObject btn_stage;
        private GameObject btn_pvp;
        private GameObject btn_guild;
        private GameObject btn_guildBattle;

        /// <summary>
        /// Rank pages, resolved by child name; ChoosePage and EventHandler call baseRankPage on
        /// each, so each needs that component.
        /// </summary>
        private GameObject rank_pvp;
        private GameObject rank_power;
        private GameObject rank_bonus;
        private GameObject rank_stage;
        private GameObject rank_guild;
        private GameObject rank_guildBattle;

        private GameObject btn_close;

        /// <summary>
        /// Each button here gets ChoosePage as its click handler and is reset to the first sprite
        /// on every tab change; its GameObject name picks the tab.
        /// </summary>
        [SerializeField]
        GameObject [] buttons;

        /// <summary>
        /// All of these are hidden on each tab change before the chosen page is shown.
        /// </summary>
        [SerializeField]
        GameObject [] pages;

        public bool isFromBattlePage = false;

        public EDTotalRankPopup()
        {
        }

        /// <summary>
        /// Subscribes EventHandler to messages of the given type through MessageManager;
        /// OnInitialize passes "Data".
        /// </summary>
        public void Register(string type)
        {
            MessageManager.Instance.AddListener(EventHandler, type);
        }

        public void Obsolete()
        {
        }

        /// <summary>
        /// Keys map to tabs as getPowerRank to btn_power, getBonusRank to btn_bonus, getStageRank
        /// to btn_stage, getPvpRank to btn_pvp, getGuildTotalPowerRank to btn_guild and
        /// getGuildBattleRank to btn_guildBattle. Nothing happens while the window object is
        /// inactive.
        /// </summary>
        public void EventHandler(string key, System.Collections.Hashtable hash)
        {
            // Only the page of the current tab is refreshed; a response for another tab is ignored.
            if (gameObject.activeSelf && key == "getPvpRank" && currentBtn == "btn_pvp")
            {
                // The page is reactivated before RefreshUI in case it was hidden after the
                // request.
                rank_pvp.SetActive(true);
                rank_pvp.GetComponent<baseRankPage>().RefreshUI();
            }
            if (gameObject.activeSelf && key == "getBonusRank" && currentBtn == "btn_bonus")
            {
                rank_bonus.SetActive(true);
                rank_bonus.GetComponent<baseRankPage>().RefreshUI();
            }
            if (gameObject.activeSelf && key == "getStageRank" && currentBtn == "btn_stage")
            {
                rank_stage.SetActive(true);
                rank_stage.GetComponent<baseRankPage>().RefreshUI();
            }
            if (gameObject.activeSelf && key == "getPowerRank" && currentBtn == "btn_power")
            {
                rank_power.SetActive(true);
                rank_power.GetComponent<baseRankPage>().RefreshUI();
            }
            if (gameObject.activeSelf && key == "getGuildTotalPowerRank" && currentBtn == "btn_guild")
            {
                rank_guild.SetActive(true);
                rank_guild.GetComponent<baseRankPage>().RefreshUI();
            }
            if (gameObject.activeSelf && key == "getGuildBattleRank" && currentBtn == "btn_guildBattle")
            {
                rank_guildBattle.SetActive(true);
                rank_guildBattle.GetComponent<baseRankPage>().RefreshUI();
            }
        }

        /// <summary>
        /// OnInitialize and OnWindowOpen use btn_close and btn_power set here, so this has to run
        /// before them.
        /// </summary>
        public override void LoadContent()
        {
            btn_power = MMUIHelper.FindDeepChild(gameObject, "btn_power").gameObject;
            btn_bonus = MMUIHelper.FindDeepChild(gameObject, "btn_bonus").gameObject;
            btn_stage = MMUIHelper.FindDeepChild(gameObject, "btn_stage").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
            btn_pvp = MMUIHelper.FindDeepChild(gameObject, "btn_pvp").gameObject;
            btn_guild = MMUIHelper.FindDeepChild(gameObject, "btn_pvp").gameObject;
            btn_guildBattle = MMUIHelper.FindDeepChild(gameObject, "btn_guildBattle").gameObject;

            rank_pvp = MMUIHelper.FindDeepChild(gameObject, "rank_pvp").gameObject;
            rank_power = MMUIHelper.FindDeepChild(gameObject, "rank_power").gameObject;
            rank_bonus = MMUIHelper.FindDeepChild(gameObject, "rank_bonus").gameObject;
            rank_stage = MMUIHelper.FindDeepChild(gameObject, "rank_stage").gameObject;
            rank_guild = MMUIHelper.FindDeepChild(gameObject, "rank_guild").gameObject;
            rank_guildBattle = MMUIHelper.FindDeepChild(gameObject, "rank_guildBattle").gameObject;
        }

        public override void OnWindowOpen(Hashtable hash ,MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // If this instance already has btn_power selected, ChoosePage returns early and no new
            // power request is sent.
            ChoosePage(btn_power);
        }
        public override void OnInitialize()
        {
            base.OnInitialize();

            // Registered on initialize and removed in OnDestroy.
            Register("Data");

            UIEventListener.Get(btn_close).onClick = (go) =>
            {
                MMUIManager.Instance.CloseWindow("EDTotalRankPopup");
            };

            foreach (GameObject btn in buttons)
            {
                UIEventListener.Get(btn).onClick = ChoosePage;
            }
        }
        
        public override void OnDestroy()
        {
            MessageManager.Instance.RemoveListener(EventHandler, "Data");
            base.OnDestroy();
        }

        /// <summary>
        /// Name of the selected tab button; it is null until the first ChoosePage, so that first
        /// call never returns early.
        /// </summary>
        string currentBtn;
        /// <summary>
        /// A click on the current tab is ignored. Otherwise every page is hidden and every button
        /// reset, then, for a known name, the clicked button gets the second sprite, its page is
        /// shown, ClosePanel runs on that page and the ranking is requested; the response later
        /// reaches EventHandler.
        /// </summary>
        public void ChoosePage(GameObject btn)
        {
            if (currentBtn == btn.name)
            {
                return;
            }
            else
            {
                // Set before the request: a cached list is cast at once and must match this tab.
                // Stored even for unrecognized names, which then block a repeat click on that button.
                currentBtn = btn.name;
                // Every page is hidden first, so only the chosen one stays visible.
                foreach (GameObject page in pages)
                {
                    page.SetActive(false);
                }
                // normalSprite is set along with spriteName because NGUI's UIButton reapplies
                // normalSprite when it returns to its normal state, which would undo a change to
                // spriteName alone.
                foreach (GameObject b in buttons)
                {
                    b.GetComponent<UISprite>().spriteName = "4.6_button_1";
                    b.GetComponent<UIButton>().normalSprite = "4.6_button_1";
                }
                // An unmatched name falls through every branch: the pages stay hidden, no button
                // is highlighted and no request is made.
                if (btn.name == "btn_power")
                {
                    btn.GetComponent<UISprite>().spriteName = "4.6_button_2";
                    btn.GetComponent<UIButton>().normalSprite = "4.6_button_2";
                    rank_power.SetActive(true);
                    // ClosePanel runs on the page before the request; RefreshUI is called on it
                    // once the getPowerRank response arrives.
                    rank_power.GetComponent<baseRankPage>().ClosePanel();
                    EDTotalRankManager.Instance.GetPowerRank();
                }
                else if (btn.name == "btn_bonus")
                {
                    btn.GetComponent<UISprite>().spriteName = "4.6_button_2";
                    btn.GetComponent<UIButton>().normalSprite = "4.6_button_2";
                    rank_bonus.SetActive(true);
                    rank_bonus.GetComponent<baseRankPage>().ClosePanel();
                    EDTotalRankManager.Instance.GetBonusRank();
                }
                else if (btn.name == "btn_stage")
                {
                    btn.GetComponent<UISprite>().spriteName = "4.6_button_2";
                    btn.GetComponent<UIButton>().normalSprite = "4.6_button_2";
                    rank_stage.SetActive(true);
                    rank_stage.GetComponent<baseRankPage>().ClosePanel();
                    EDTotalRankManager.Instance.GetStageRank();
                }
                else if (btn.name == "btn_pvp")
                {
                    btn.GetComponent<UISprite>().spriteName = "4.6_button_2";
                    btn.GetComponent<UIButton>().normalSprite = "4.6_button_2";
                    rank_pvp.SetActive(true);
                    rank_pvp.GetComponent<baseRankPage>().ClosePanel();
                    // The PVP ranking is requested from PvpManager rather than EDTotalRankManager;
                    // its response key is getPvpRank.
                    PvpManager.Instance.GetPvpRank();
                }
                else if (btn.name == "btn_guild")
                {
                    btn.GetComponent<UISprite>().spriteName = "4.6_button_2";
                    btn.GetComponent<UIButton>().normalSprite = "4.6_button_2";
                    rank_guild.SetActive(true);
                    rank_guild.GetComponent<baseRankPage>().ClosePanel();
                    // For example, clicking btn_guild calls GetGuildPowerRank, and rank_guild
                    // refreshes only when getGuildTotalPowerRank arrives while currentBtn is still
                    // btn_guild.
                    EDTotalRankManager.Instance.GetGuildPowerRank();
                }
                else if (btn.name == "btn_guildBattle")
                {
                    btn.GetComponent<UISprite>().spriteName = "4.6_button_2";
                    btn.GetComponent<UIButton>().normalSprite = "4.6_button_2";
                    rank_guildBattle.SetActive(true);
                    rank_guildBattle.GetComponent<baseRankPage>().ClosePanel();
                    EDTotalRankManager.Instance.GetGuildBattleRank();
                }
            };
        }
    }
}
