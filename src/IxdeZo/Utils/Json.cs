// The game's small JSON helpers for server messages: a request body with the hero's id, and a reply checked before it is handled.
using System;
using LitJson;
using UnityEngine;

namespace IxdeZo.Utils
{
    public static class Json
    {
        /// <summary>A new request body holding the current hero's "HeroUUID".</summary>
        public static JsonData GetJsonDataWithUUID()
        {
            JsonData data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            return data;
        }

        /// <summary>
        /// Hands the reply to handler unless it reports a failure ("isSuccess" false), which is
        /// logged with its "error" text instead.
        /// </summary>
        public static void ParseDataWithErrorChecking(JsonData data, Action<JsonData> handler)
        {
            if (data != null && data.IsObject && data.ContainsKey("isSuccess") && data["isSuccess"].IsBoolean && !(bool)data["isSuccess"])
            {
                Debug.LogError("server reply failed: " + (data.ContainsKey("error") ? data["error"].ToString() : data.ToJson()));
                return;
            }
            handler(data);
        }
    }
}
