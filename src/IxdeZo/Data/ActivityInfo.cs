// An activity the server runs: its kind, name, time span, page and parameter, and its steps by id.
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    public class ActivityInfo
    {
        public int ActivityId;
        public ActivityModel ActivityModel;
        public string ActivityName;
        /// <summary>
        /// The suffix of the activity's page prefab "page_" + ResKeyName.
        /// </summary>
        public string ResKeyName;
        public DateTime BeginDate;
        public DateTime EndDate;
        /// <summary>
        /// The activity's parameter, e.g. the discount rate "0.8".
        /// </summary>
        public string Para1;
        public Dictionary<int, ActivityDetailInfo> DetailDic = new Dictionary<int, ActivityDetailInfo>();

        /// <summary>
        /// Running now by the server's clock (a begin date at or before year 1000 means always).
        /// </summary>
        public bool IsInTime
        {
            get
            {
                if (BeginDate <= new DateTime(1000, 1, 1))
                {
                    return true;
                }
                DateTime now = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
                return BeginDate <= now && now < EndDate;
            }
        }
    }
}
