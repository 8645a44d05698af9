/*
 * Reports gameplay telemetry: progress steps are posted over HTTP with the device identifier, and
 * hero level-ups go as a JSON message through ServerManager.
 */
using UnityEngine;
using System;
using BestHTTP;
using LitJson;
using IxdeZo;

namespace IxdeZo {
	public class TWLogManager {
		public TWLogManager (){}
		
		public static void LogProgress(TWLogProgress step ) {

			// The step is sent as the enum's integer value, so reordering or renumbering
			// TWLogProgress changes what the server records.
			int istep = (int)step;
			HTTPRequest request = new HTTPRequest(new Uri(ServerManager.MainServerUri + "log/log-game-progress"), HTTPMethods.Post);
			request.Timeout = new TimeSpan (0, 0, 8);
			request.ConnectTimeout = new TimeSpan (0, 0, 8);
			request.AddField ("deviceId", SystemInfo.deviceUniqueIdentifier);
			request.AddField ("step", istep.ToString());

			request.Send ();
		}

		/**
         * 记录玩家等级提升
         */
        public static void LogTWLevelUp(int from, int to) {
            JsonData data = new JsonData();
            data["uuid"] = User.Me.CurHero.HeroUUID; // 英雄唯一ID
            data["from"] = from; // 从哪级开始
            data["to"]   = to; // 升到几级

            // 告诉 ServerManager 发送消息
            ServerManager.Instance.Send("logLevelUp", data);
		}
	}
}
