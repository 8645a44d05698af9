// First-commit code opens this window (CastleWindowUI, PetWindowUI, GeniusWindowUI, GuildBattleMainWindowUI, DoublePageUI and
// the tips items) and no file held it: it shows the page the opener asks for ("Page": "Genius", "Pet", "Battle", "World"; a
// child "page_<name>"; none: the first page), switches pages by its tab buttons ("btn_<name>" under "tabs") and remembers
// the window to return to ("Source").
using System.Collections;
using FensaVel.UI;
using UnityEngine;

namespace IxdeZo.UI
{
    public class StoreWindowUI : MMUIBaseWindow
    {
        /// <summary>
        /// The window the pages' back buttons return to (empty: the castle).
        /// </summary>
        public static string sourceWindowKey = string.Empty;

        private Transform pages;

        public override void LoadContent()
        {
            base.LoadContent();
            pages = MMUIHelper.FindDeepChild(gameObject, "pages");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            Transform tabs = MMUIHelper.FindDeepChild(gameObject, "tabs");
            for (int i = 0; i < tabs.childCount; i++)
            {
                string page = tabs.GetChild(i).name.Substring("btn_".Length);
                UIEventListener.Get(tabs.GetChild(i).gameObject).onClick = (GameObject button) =>
                {
                    ShowPage(page);
                };
            }
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            Transform root = pages != null ? pages : transform;
            string page = hash != null && hash.ContainsKey("Page") ? hash["Page"].ToString() : root.GetChild(0).name.Substring("page_".Length);
            sourceWindowKey = hash != null && hash.ContainsKey("Source") ? hash["Source"].ToString() : string.Empty;
            ShowPage(page);
        }

        private void ShowPage(string page)
        {
            Transform root = pages != null ? pages : transform;
            for (int i = 0; i < root.childCount; i++)
            {
                Transform child = root.GetChild(i);
                if (child.name.StartsWith("page_"))
                {
                    child.gameObject.SetActive(child.name == "page_" + page);
                }
            }
            Transform shown = root.Find("page_" + page);
            if (shown == null)
            {
                return;
            }
            BattleStorePageUI battlePage = shown.GetComponent<BattleStorePageUI>();
            if (battlePage != null)
            {
                battlePage.RefreshUI();
            }
            WorldBossPageUI worldPage = shown.GetComponent<WorldBossPageUI>();
            if (worldPage != null)
            {
                worldPage.RefreshUI();
            }
        }
    }
}
