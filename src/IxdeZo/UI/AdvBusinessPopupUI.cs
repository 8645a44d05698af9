/*
 * Shows a popup for an adventure business event, where the player either takes the reward with no
 * charge made here or pays diamonds first, and both paths then end the event the same way.
 * LoadContent finds the three buttons and the price label, OnInitialize wires the clicks and shows
 * the price, and OnWindowOpen stores the event passed in the open hashtable under "CachedEvent" so
 * the handlers can finish it later. After finishing, a NextEvent message goes out only when cached
 * events remain, while closing without acting sends RefreshCachedEvents instead.
 */
using System.Collections;
using IxdeZo.Data;
using UnityEngine;
using XLua;

namespace IxdeZo.UI
{
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class AdvBusinessPopupUI : FensaVel.UI.MMUIBaseWindow {

        private GameObject _btn_rob;
        private GameObject _btn_pay;
        private GameObject _btn_close;

        private UILabel _autoWinPrice;

        private CommonRewardData _reward;

        private CachedAdvEvent _cachedEvent;

        public override void LoadContent()
        {
            base.LoadContent();
            _btn_rob = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_rob").gameObject;
            _btn_pay = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_pay").gameObject;
            _btn_close = FensaVel.UI.MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;

            // The price label sits under the pay button, so it is searched from _btn_pay rather
            // than from the window root.
            _autoWinPrice = FensaVel.UI.MMUIHelper.FindDeepChild<UILabel>(_btn_pay, "valueLabel");
        }

        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(_btn_rob).onClick = Rob;
            UIEventListener.Get(_btn_pay).onClick = Pay;
            UIEventListener.Get(_btn_close).onClick = Close;
            _autoWinPrice.text = MonoSingleton<UniData>.Instance.AdvAutuWinPrice.ToString();
        }

        public override void OnWindowOpen(Hashtable hash, FensaVel.UI.MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            // A missing key or a value of another type leaves _cachedEvent null, since the as cast
            // yields null instead of throwing.
            _cachedEvent = hash["CachedEvent"] as CachedAdvEvent;
        }

        private void Rob(GameObject btn)
        {
            _reward = Singleton<AdventureManager>.Instance.CheckBusinessRobReward();
            Singleton<FensaVel.UI.MMUIManager>.Instance.CloseWindow("AdvBusinessPopup");
            RewardHelper.ShowCommonRewardPopup(_reward);
            Singleton<AdventureManager>.Instance.FinishEvent(_cachedEvent);
            // NextEvent is cast only while events are still queued after FinishEvent; with an
            // empty list nothing further is announced.
            if (Singleton<AdventureManager>.Instance.CachedEventList.Count > 0)
            {
                Singleton<MessageManager>.Instance.CastEvent("Adventure", "NextEvent");
            }
        }

        private void Pay(GameObject btn)
        {
            // With a price of 50 and a balance of 40, the short message is shown and nothing is
            // deducted, rewarded or finished.
            if (User.Me.CurHero.Diamond < MonoSingleton<UniData>.Instance.AdvAutuWinPrice)
            {
                MessageHelper.ShowShortMessage(LocalizationHelper.FormatString("LOCAL_TEXT_CS_437"));
                return;
            }
            // The price is subtracted from the local hero's balance; from here the flow is the
            // same as in Rob.
            User.Me.CurHero.Diamond -= MonoSingleton<UniData>.Instance.AdvAutuWinPrice;
            _reward = Singleton<AdventureManager>.Instance.CheckBusinessRobReward();
            Singleton<FensaVel.UI.MMUIManager>.Instance.CloseWindow("AdvBusinessPopup");
            RewardHelper.ShowCommonRewardPopup(_reward);
            Singleton<AdventureManager>.Instance.FinishEvent(_cachedEvent);
            if (Singleton<AdventureManager>.Instance.CachedEventList.Count>0)
            {
                Singleton<MessageManager>.Instance.CastEvent("Adventure", "NextEvent");
            }
        }

        private void Close(GameObject btn)
        {
            Singleton<FensaVel.UI.MMUIManager>.Instance.CloseWindow("AdvBusinessPopup");
            // Closing skips FinishEvent, so the cached event is kept and listeners are told to
            // refresh the cached list.
            Singleton<MessageManager>.Instance.CastEvent("Adventure", "RefreshCachedEvents");
        }

    }
}
