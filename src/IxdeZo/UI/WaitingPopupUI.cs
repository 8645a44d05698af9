/*
 * A login queue popup whose data lives in the static CurWaitingData, which this class only reads.
 * The window copies that data into its labels on open and on every "UpdateStatus" message from the
 * "WaitingEvent" channel. The listener is added in OnInitialize and removed in OnDestroy. The quit
 * button sets the static IsHiding and closes the window, and Reset clears both statics.
 */
using UnityEngine;
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using IxdeZo.UI;

namespace IxdeZo.UI
{
    public class WaitingPopupUI : MMUIBaseWindow
    {
        private UILabel label_serverName;

        private UILabel label_waitingPosition;
        private UILabel label_allWaiting;
        private UILabel label_preTime;

        private GameObject btn_quit;

        /// <summary>
        /// The values are display-ready strings copied straight into labels; NeedWaiting and
        /// IsCreateHero are not read by this class.
        /// </summary>
        public class WaitingData
        {
            public bool NeedWaiting;
            public bool IsCreateHero;
            public string WaitingPos;
            public string AllWaitingNum;
            public string PreTime;
        }

        /// <summary>
        /// Static, so it outlives any window instance; it is cleared only by Reset.
        /// </summary>
        public static WaitingData CurWaitingData;

        public static bool IsHiding;

        public override void LoadContent()
        {
            base.LoadContent();
            label_serverName = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_serverName");
            label_waitingPosition = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_waitingPosition");
            label_allWaiting = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_allWaiting");
            label_preTime = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_preTime");
            btn_quit = MMUIHelper.FindDeepChild(gameObject, "btn_quit").gameObject;
        }

        public override void OnInitialize()
        {
            base.OnInitialize();

            RegisterEvent();

            UIEventListener.Get(btn_quit).onClick = delegate(GameObject a)
            {
                // Because the flag is static, it stays true after the window closes, until Reset.
                IsHiding = true;
                MMUIManager.Instance.CloseWindow("WaitingPopup");
            };
        }


        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            RefreshUI();
        }

        public override void OnDestroy()
        {
            Singleton<MessageManager>.Instance.RemoveListener(new MessageDelegate(DataEventHandler), "WaitingEvent");
            base.OnDestroy();
        }

        public override void Reset()
        {
            base.Reset();
            CurWaitingData = null;
            IsHiding = false;
        }

        private void RefreshUI()
        {
            // While no data is set, the labels keep whatever text they last had.
            if (CurWaitingData != null)
            {
                // The server name comes from the current district, not from CurWaitingData.
                label_serverName.text = DistrictManager.CurDistrict.DisName;
                label_waitingPosition.text = CurWaitingData.WaitingPos;
                label_allWaiting.text = CurWaitingData.AllWaitingNum;
                label_preTime.text = CurWaitingData.PreTime;
            }
        }

        #region 事件处理
        public void RegisterEvent()
        {
            Singleton<MessageManager>.Instance.AddListener(new MessageDelegate(DataEventHandler), "WaitingEvent");
        }

        //处理事件
        public void DataEventHandler(string key, Hashtable hash)
        {
            switch (key)
            {
                case "UpdateStatus":
                    RefreshUI();
                    break;
            }
        }
        #endregion

    }
}
