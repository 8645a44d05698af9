/*
 * Reports a money-consumption event to the server by building a JSON object that describes the
 * current hero and the change, and sending it as "logConsumeMoney".
 */
using IxdeZo.Utils;
using LitJson;
using FensaVel;
using FensaVel.Helper;
using UnityEngine;

namespace IxdeZo.Data
{
    public class LogManager : Singleton<LogManager>
    {
        public void LogConsumeMoney(int count,int nowcount,IxviVexDataLog.ConsumeChangeType change_type)
        {
            JsonData json = new JsonData();
            json["heroUUID"] = User.Me.CurHero.HeroUUID;
            json["name"] = User.Me.CurHero.UserHeroName;
            // The level is sent as a string, while the two counts stay numeric.
            json["level"] = User.Me.CurHero.CurLevel.ToString();
            json["count"] = count;
            json["nowcount"] = nowcount;
            json["changetype"] = (int)change_type;
            ServerManager.Instance.Send("logConsumeMoney", json);
        }
    }
}
