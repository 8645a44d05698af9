// First-commit code opens this window (the castle's btn_pvp and DoublePageUI's JumpTo, through PvpManager on the
// "getPvpOpponents" reply) and no file held it: it hosts the arena page, ArenaPageUI (the opponents to challenge, the
// player's own card, the rank reward), and refreshes it when PvpManager has new opponents.
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class PvpWindowUI : MMUIBaseWindow
    {
        ArenaPageUI arenaPage;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            arenaPage = MMUIHelper.FindDeepChild<ArenaPageUI>(gameObject, "ArenaPage");
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        /// <summary>
        /// Closing goes back to the castle, as the castle's other windows do.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.OpenWindow("CastleWindow");
                MMUIManager.Instance.CloseWindow("PvpWindow");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            arenaPage.RefreshUI();
        }

        public override void InitEventListener()
        {
            base.InitEventListener();
            Singleton<MessageManager>.Instance.AddListener(DataEventHandler, "Data");
        }

        public override void RemoveEventListener()
        {
            base.RemoveEventListener();
            Singleton<MessageManager>.Instance.RemoveListener(DataEventHandler, "Data");
        }

        void DataEventHandler(string keyName, Hashtable hash)
        {
            if (keyName == "RefreshPvpWindow")
            {
                arenaPage.RefreshUI();
            }
        }
    }
}
