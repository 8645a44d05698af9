// First-commit code opens this popup (FightWindowUI, btn_quickFight and the fast-fight tip's btn_confirm1) and no file
// held it: the fast fight's bonus (the minutes of stage rewards OfflineBonusManager.GetFastFightBonus grants), the fast
// fights left today and the diamonds the next one costs; btn_confirm pays for it (DailyDataManager) and takes the bonus.
using System;
using System.Collections;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    public class FastFightPopupUI : MMUIBaseWindow
    {
        UILabel label_time;
        UILabel label_timesLeft;
        UILabel label_price;
        GameObject btn_confirm;
        GameObject btn_close;

        public override void LoadContent()
        {
            base.LoadContent();
            label_time = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_time");
            label_timesLeft = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_timesLeft");
            label_price = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_price");
            btn_confirm = MMUIHelper.FindDeepChild(gameObject, "btn_confirm").gameObject;
            btn_close = MMUIHelper.FindDeepChild(gameObject, "btn_close").gameObject;
        }

        /// <summary>
        /// The confirm button spends one of the day's fast fights (DailyDataManager shows the used-up offer or the diamond
        /// lack itself), ends the fast-fight tip FightWindow shows, and grants the bonus in OfflineBonusPopup.
        /// </summary>
        public override void OnInitialize()
        {
            base.OnInitialize();
            UIEventListener.Get(btn_confirm).onClick = (GameObject button) =>
            {
                if (!Singleton<DailyDataManager>.Instance.IsRefreshTimeAvailable(PurchaseTimesType.FastFight))
                {
                    return;
                }
                Singleton<DailyDataManager>.Instance.FastFightTime_Num = (int)Singleton<DailyDataManager>.Instance.FastFightTime_Num + 1;
                Singleton<GameStatisticsData>.Instance.FastFightState = 2;
                MMUIManager.Instance.CloseWindow("FastFightPopup");
                Singleton<OfflineBonusManager>.Instance.GetFastFightBonus();
            };
            UIEventListener.Get(btn_close).onClick = (GameObject button) =>
            {
                MMUIManager.Instance.CloseWindow("FastFightPopup");
            };
        }

        public override void OnWindowOpen(Hashtable hash, MMUIWindowInfo windowInfoData)
        {
            base.OnWindowOpen(hash, windowInfoData);
            int totalMin = Math.Min((int)Singleton<GameStatisticsData>.Instance.TotalFastFightNum, 120) + 120;
            label_time.text = MMUIHelper.BuildString(totalMin / 60, LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_110"), totalMin % 60, LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_92"));
            label_timesLeft.text = ((int)Singleton<DailyDataManager>.Instance.LeftFastFightTime).ToString();
            label_price.text = ((int)Singleton<CommonData>.Instance.GetTimesDiamondPrice(PurchaseTimesType.FastFight, (int)Singleton<DailyDataManager>.Instance.FastFightTime_Num)).ToString();
        }
    }
}
