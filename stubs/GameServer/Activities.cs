// Stand-in for the game server's activities: the plain activity definitions it serves (ActivityModel, page, steps with goals
// and rewards), each running from yesterday to a week on, and the hero's progress in them computed from the store and clock.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public static class Activities
    {
        /// <summary>The activity definitions: id, ActivityModel, name, page (ResKeyName) and steps (description, goal, diamonds).</summary>
        private const string Definitions = @"[
            { ""ActivityId"": 1, ""ActivityModel"": ""累计登陆"", ""ActivityName"": ""Login"", ""ResKeyName"": ""TotalLogin"", ""Para1"": """",
              ""Details"": [ { ""DetailId"": 1, ""DetailDes"": ""Log in on 1 day"", ""TargetValue"": 1, ""Diamond"": 50 },
                             { ""DetailId"": 2, ""DetailDes"": ""Log in on 3 days"", ""TargetValue"": 3, ""Diamond"": 100 },
                             { ""DetailId"": 3, ""DetailDes"": ""Log in on 7 days"", ""TargetValue"": 7, ""Diamond"": 300 } ] }
        ]";

        /// <summary>The activities as the client reads them ("activityData"): running from yesterday to seven days on.</summary>
        public static JsonData ActivityData()
        {
            var list = JsonMapper.ToObject(Definitions);
            var today = new DateTimeOffset(DateTime.UtcNow.Date, TimeSpan.Zero);
            foreach (JsonData activity in list)
            {
                activity["BeginDate"] = today.AddDays(-1).ToUnixTimeSeconds().ToString();
                activity["EndDate"] = today.AddDays(7).ToUnixTimeSeconds().ToString();
                foreach (JsonData detail in activity["Details"])
                {
                    detail["RewardList"] = GameSession.EmptyArray();
                    detail["RewardList"].Add(GameSession.Obj("Type", "Diamond", "ID", 0, "Value", (int)detail["Diamond"]));
                }
            }
            return list;
        }

        /// <summary>The hero's progress in each step ("heroActivityData"): the value reached, and whether it is claimed.</summary>
        public static JsonData HeroActivityData(HeroRecord hero)
        {
            var list = GameSession.EmptyArray();
            foreach (JsonData activity in JsonMapper.ToObject(Definitions))
            {
                int id = (int)activity["ActivityId"];
                int value = CurrentValue(hero, (string)activity["ActivityModel"]);
                foreach (JsonData detail in activity["Details"])
                {
                    int detailId = (int)detail["DetailId"];
                    int status = hero.ActivityReceived.Contains(id + ":" + detailId) ? 2 : value >= (int)detail["TargetValue"] ? 1 : 0;
                    list.Add(GameSession.Obj("ActivityId", id, "DetailId", detailId, "CurrentValue", value, "Status", status));
                }
            }
            return list;
        }

        /// <summary>A step's claim: refused (the error text) unless its goal is reached and it is not claimed yet; else recorded.</summary>
        public static string Claim(HeroRecord hero, int activityId, int detailId)
        {
            foreach (JsonData status in HeroActivityData(hero))
            {
                if ((int)status["ActivityId"] == activityId && (int)status["DetailId"] == detailId)
                {
                    if ((int)status["Status"] != 1)
                    {
                        return (int)status["Status"] == 2 ? "already received" : "not reached";
                    }
                    hero.ActivityReceived.Add(activityId + ":" + detailId);
                    return null;
                }
            }
            return "no such activity";
        }

        private static int CurrentValue(HeroRecord hero, string model)
        {
            switch (model)
            {
                case "累计登陆":
                    return hero.LoginDays.Count;
            }
            return 0;
        }
    }
}
