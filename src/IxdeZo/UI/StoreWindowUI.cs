// The store window: shows the page the opener asks for ("Page": "Common", "Genius", "Pet", "Battle", "World"; a child "page_<name>") and remembers the window to return to ("Source").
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

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            string page = hash != null && hash.ContainsKey("Page") ? hash["Page"].ToString() : "Common";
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
