/*
 * Turns time spans into short localized strings, using no shared state. Both GetTimeString
 * overloads show only the largest unit: days, then hours with minutes, then whole minutes when
 * more than five minutes are left. Anything shorter falls back to a single fixed text. The
 * DateTime overload first measures elapsed time against the server clock, and it uses its own
 * localization keys. GetTimeShow builds a clock-style string instead.
 */
using UnityEngine;
using System;
using IxdeZo.Data;
using IxdeZo;

namespace FensaVel.UI
{
	public class TimeViewHelper
	{
		/// <summary>
		/// 剩余时间转换
		/// </summary>
		public static string GetTimeString (System.TimeSpan ts)
		{
			string msgTime = String.Empty;
			
			// Only the day count is shown and the hours are dropped, so 1 day 23 hours gives "1"
			// plus the day unit.
			if (ts.Days > 0) {	//显示天
				msgTime = ts.Days.ToString() + LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_109");
			}
			else if (ts.Hours > 0) {	//显示时分
				msgTime = ts.Hours.ToString("0") + LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_110") + ts.Minutes.ToString() + LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_111");
			}
            else if (ts.Minutes > 5)  //显示分，秒一样，显示分,少于五分钟(包括负数),都显示即将
			{
				// Hours are zero here, so this covers 6 to 59 minutes. TotalMinutes is rounded by
				// the "0" format, so 6 minutes 40 seconds gives "7".
				msgTime = (ts.TotalMinutes).ToString("0") + LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_111");
			}
			else
			{
                // Reached for negative spans and for anything with a Minutes value of 5 or less,
                // including 5 minutes 59 seconds.
                msgTime = LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_112");//"即将";
			}
			
			return msgTime;
		}

	    public static string GetTimeShow(System.TimeSpan ts)
	    {
            string msgTime = String.Empty;

            if (ts.Days > 0)//显示天
            {
                msgTime += LocalizationHelper.FormatString("LOCAL_TEXT_CS_564", ts.Days.ToString());
            }
            if (ts.Hours > 0)//显示时
            {
                // Zero hour or minute parts are left out entirely, so 45 seconds gives just "45",
                // and 3h 4m 5s gives "03:04:05".
                msgTime += ts.Hours.ToString("00") + ":";
            }
            if (ts.Minutes > 0)//显示分
            {
                msgTime += ts.Minutes.ToString("00") + ":";
            }
            msgTime += ts.Seconds.ToString("00");

            return msgTime;
	    }

		// 显示在玩家日志里的消息
		public static string GetTimeString( DateTime theTime)
		{
			string msgTime = String.Empty;
			
			// Positive for past times; a future theTime gives a negative span and lands in the
			// final else.
			var deltaT = MonoSingleton<ServerManager>.Instance.CurrentServerTime - theTime;
		
			if (deltaT.Days > 0) {	//显示天
				msgTime = LocalizationHelper.FormatString("LOCAL_TEXT_CS_565", deltaT.Days.ToString());
			}
			else if (deltaT.Hours > 0) {	//显示时分
				msgTime = LocalizationHelper.FormatString("LOCAL_TEXT_CS_566", deltaT.Hours.ToString("0") ,deltaT.Minutes.ToString () );
			}
			else if (deltaT.Minutes > 5)  //显示分，秒一样，显示分,少于五分钟(包括负数),都显示即将
			{
				msgTime =	LocalizationHelper.FormatString("LOCAL_TEXT_CS_567", deltaT.TotalMinutes.ToString("0"));
			}
			else
			{
				msgTime = LocalizationHelper.FormatString("LOCAL_TEXT_CS_568");
			}
			
			return msgTime;
		}
	}
}
