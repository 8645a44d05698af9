/*
 * Holds one outgoing server request (event name, JSON payload and the event to wait for) so it can
 * be sent again later through the shared ServerManager. It also carries a static list of event
 * names.
 */
namespace IxdeZo
{
    using IxdeZo.Data;
    using LitJson;
    using System.Collections.Generic;
    using UnityEngine;
    using XLua;

    public class CacheWaitingRequest
    {
        public string EventName;
        public JsonData Data;
        public string WaitEventName;

        public CacheWaitingRequest(string eName, JsonData data, string weName)
        {
            EventName = eName;
            Data = data;
            WaitEventName = weName;
        }

        /// <summary>
        /// Replays the stored triple unchanged. The JsonData object is kept by reference from the
        /// constructor, so any changes made to it after construction go out with the resend.
        /// </summary>
        public void Resend()
        {
            MonoSingleton<ServerManager>.Instance.Send(EventName, Data, WaitEventName);
        }

        /// <summary>
        /// There is one shared list of exact event-name strings for all instances. The field is
        /// public and not readonly, so any code can add to it or replace it at runtime.
        /// </summary>
        public static List<string> NoCachedEventList = new List<string>()
                                               {
                                                   "reConnect",
                                                   "refresh",
                                                   "receiveMailReward",
                                                   "getOrderID",
                                                   "getMiOrderID",
                                                   "getIOSOrderID",
                                                   "getQuickSDKOrderID",
                                                   "getIxviVexOrderID",
                                                   "getLinYouOrderID",
                                                   "getYueWenOrderID",
                                                   "getFanSDKOrderID"
                                               };
    }
}
