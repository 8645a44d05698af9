// Stand-in for the game server's activities: the plain activity definitions it serves (ActivityModel, page, steps with goals
// and rewards), each running from yesterday to a week on, and the hero's progress in them computed from the store and clock.
using System;
using System.Collections.Generic;
using LitJson;

namespace GameServer
{
    public static class Activities
    {
        /// <summary>
        /// The activity definitions: id, ActivityModel, name, page (ResKeyName), parameter and steps (description, goal, reward).
        /// The doubles and discounts (8-13) change other windows' prices and counts, and the gift code, first top-up, total
        /// top-up and VIP wheel pages (14-16, 18) and the races (22-26) share a kind with 9, 6, 5, the power race (20), the
        /// arena double, top-ups and spending (the hub keeps one page per
        /// kind): the server runs the ones ServerApp.ActivityIds names.
        /// </summary>
        private const string Definitions = @"[
            { ""ActivityId"": 1, ""ActivityModel"": ""累计登陆"", ""ActivityName"": ""Login"", ""ResKeyName"": ""TotalLogin"", ""Para1"": """",
              ""Details"": [ { ""DetailId"": 1, ""DetailDes"": ""Log in on 1 day"", ""TargetValue"": 1, ""Type"": ""Diamond"", ""Value"": 50 }, { ""DetailId"": 2, ""DetailDes"": ""Log in on 3 days"", ""TargetValue"": 3, ""Type"": ""Diamond"", ""Value"": 100 }, { ""DetailId"": 3, ""DetailDes"": ""Log in on 7 days"", ""TargetValue"": 7, ""Type"": ""Diamond"", ""Value"": 300 } ] },
            { ""ActivityId"": 2, ""ActivityModel"": ""每日消费"", ""ActivityName"": ""Daily spend"", ""ResKeyName"": ""DailyCost"", ""Para1"": """",
              ""Details"": [ { ""DetailId"": 1, ""DetailDes"": ""Spend 50 diamonds today"", ""TargetValue"": 50, ""Type"": ""Gold"", ""Value"": 5000 }, { ""DetailId"": 2, ""DetailDes"": ""Spend 200 diamonds today"", ""TargetValue"": 200, ""Type"": ""Gold"", ""Value"": 20000 } ] },
            { ""ActivityId"": 3, ""ActivityModel"": ""累计消费"", ""ActivityName"": ""Total spend"", ""ResKeyName"": ""TotalCost"", ""Para1"": """",
              ""Details"": [ { ""DetailId"": 1, ""DetailDes"": ""Spend 100 diamonds"", ""TargetValue"": 100, ""Type"": ""Gold"", ""Value"": 10000 }, { ""DetailId"": 2, ""DetailDes"": ""Spend 500 diamonds"", ""TargetValue"": 500, ""Type"": ""Gold"", ""Value"": 50000 } ] },
            { ""ActivityId"": 4, ""ActivityModel"": ""每日充值"", ""ActivityName"": ""Daily top-up"", ""ResKeyName"": ""DailyDiamond"", ""Para1"": """",
              ""Details"": [ { ""DetailId"": 1, ""DetailDes"": ""Top up 60 diamonds today"", ""TargetValue"": 60, ""Type"": ""Gold"", ""Value"": 5000 } ] },
            { ""ActivityId"": 5, ""ActivityModel"": ""累计充值"", ""ActivityName"": ""Total top-up"", ""ResKeyName"": ""SumDiamond"", ""Para1"": """",
              ""Details"": [ { ""DetailId"": 1, ""DetailDes"": ""Top up 300 diamonds"", ""TargetValue"": 300, ""Type"": ""Gold"", ""Value"": 30000 } ] },
            { ""ActivityId"": 6, ""ActivityModel"": ""充值返利"", ""ActivityName"": ""Top-up rebate"", ""ResKeyName"": ""TotalPurchase"", ""Para1"": """",
              ""Details"": [ { ""DetailId"": 1, ""DetailDes"": ""Top up 600 diamonds"", ""TargetValue"": 600, ""Type"": ""Diamond"", ""Value"": 60 } ] },
            { ""ActivityId"": 7, ""ActivityModel"": ""成长基金"", ""ActivityName"": ""Growth fund"", ""ResKeyName"": ""DevelopFund"", ""Para1"": """",
              ""Details"": [ { ""DetailId"": 1, ""DetailDes"": ""Reach level 10"", ""TargetValue"": 10, ""Type"": ""Diamond"", ""Value"": 200 }, { ""DetailId"": 2, ""DetailDes"": ""Reach level 20"", ""TargetValue"": 20, ""Type"": ""Diamond"", ""Value"": 400 } ] },
            { ""ActivityId"": 8, ""ActivityModel"": ""地牢翻倍"", ""ActivityName"": ""Double dungeon"", ""ResKeyName"": ""DoubleDungeon"", ""Para1"": """",
              ""Details"": [  ] },
            { ""ActivityId"": 9, ""ActivityModel"": ""秘境翻倍"", ""ActivityName"": ""Double secret realm"", ""ResKeyName"": ""DoubleSecret"", ""Para1"": """",
              ""Details"": [  ] },
            { ""ActivityId"": 10, ""ActivityModel"": ""竞技场翻倍"", ""ActivityName"": ""Double arena"", ""ResKeyName"": ""DoublePvp"", ""Para1"": """",
              ""Details"": [  ] },
            { ""ActivityId"": 11, ""ActivityModel"": ""十连抽打折"", ""ActivityName"": ""Genius discount"", ""ResKeyName"": ""GeniusDiscount"", ""Para1"": ""0.8"",
              ""Details"": [  ] },
            { ""ActivityId"": 12, ""ActivityModel"": ""宠物打折"", ""ActivityName"": ""Pet discount"", ""ResKeyName"": ""PetDiscount"", ""Para1"": ""0.8"",
              ""Details"": [  ] },
            { ""ActivityId"": 13, ""ActivityModel"": ""铁匠铺打折"", ""ActivityName"": ""Smithy discount"", ""ResKeyName"": ""MakeDiscount"", ""Para1"": ""0.8"",
              ""Details"": [  ] },
            { ""ActivityId"": 14, ""ActivityModel"": ""秘境翻倍"", ""ActivityName"": ""Gift code"", ""ResKeyName"": ""ChangeCode"", ""Para1"": """", ""Details"": [  ] },
            { ""ActivityId"": 15, ""ActivityModel"": ""充值返利"", ""ActivityName"": ""First top-up"", ""ResKeyName"": ""FirstBuy"", ""Para1"": """",
              ""Details"": [ { ""DetailId"": 1, ""DetailDes"": ""Make your first top-up"", ""TargetValue"": 1, ""Type"": ""Diamond"", ""Value"": 100 } ] },
            { ""ActivityId"": 16, ""ActivityModel"": ""累计充值"", ""ActivityName"": ""Total top-up"", ""ResKeyName"": ""diamond"", ""Para1"": """", ""Details"": [  ] },
            { ""ActivityId"": 17, ""ActivityModel"": ""幸运大转盘"", ""ActivityName"": ""Lucky wheel"", ""ResKeyName"": ""Plate"", ""Para1"": """", ""Details"": [  ] },
            { ""ActivityId"": 18, ""ActivityModel"": ""战力排行"", ""ActivityName"": ""VIP wheel"", ""ResKeyName"": ""DiamondPlate"", ""Para1"": """", ""Details"": [  ] },
            { ""ActivityId"": 19, ""ActivityModel"": ""每周福利"", ""ActivityName"": ""Weekly tasks"", ""ResKeyName"": ""WeeklyActivity"", ""Para1"": """", ""Details"": [  ] },
            { ""ActivityId"": 20, ""ActivityModel"": ""战力排行"", ""ActivityName"": ""Power race"", ""ResKeyName"": ""ActivityPowerRank"", ""Para1"": """",
              ""Details"": [ { ""DetailId"": 1, ""DetailDes"": ""Reach 10 power"", ""TargetValue"": 10, ""Type"": ""Diamond"", ""Value"": 20 }, { ""DetailId"": 2, ""DetailDes"": ""Reach 500 power"", ""TargetValue"": 500, ""Type"": ""Diamond"", ""Value"": 50 }, { ""DetailId"": 3, ""DetailDes"": ""Reach 1000 power"", ""TargetValue"": 1000, ""Type"": ""Diamond"", ""Value"": 100 }, { ""DetailId"": 4, ""DetailDes"": ""Reach 5000 power"", ""TargetValue"": 5000, ""Type"": ""Diamond"", ""Value"": 200 }, { ""DetailId"": 5, ""DetailDes"": ""Reach 10000 power"", ""TargetValue"": 10000, ""Type"": ""Diamond"", ""Value"": 500 } ] },
            { ""ActivityId"": 21, ""ActivityModel"": ""宠物排行榜"", ""ActivityName"": ""Pet lottery"", ""ResKeyName"": ""PetActivity"", ""Para1"": ""1"",
              ""Details"": [ { ""DetailId"": 1, ""DetailDes"": ""Reach 1 points"", ""TargetValue"": 1, ""Type"": ""Diamond"", ""Value"": 10 }, { ""DetailId"": 2, ""DetailDes"": ""Reach 10 points"", ""TargetValue"": 10, ""Type"": ""Diamond"", ""Value"": 50 }, { ""DetailId"": 3, ""DetailDes"": ""Reach 20 points"", ""TargetValue"": 20, ""Type"": ""Diamond"", ""Value"": 100 }, { ""DetailId"": 4, ""DetailDes"": ""Reach 50 points"", ""TargetValue"": 50, ""Type"": ""Diamond"", ""Value"": 200 }, { ""DetailId"": 5, ""DetailDes"": ""Reach 100 points"", ""TargetValue"": 100, ""Type"": ""Diamond"", ""Value"": 500 } ] },
            { ""ActivityId"": 22, ""ActivityModel"": ""竞技场翻倍"", ""ActivityName"": ""Arena damage race"", ""ResKeyName"": ""ActivityPvpDamageRank"", ""Para1"": """", ""Details"": [  ] },
            { ""ActivityId"": 23, ""ActivityModel"": ""累计充值"", ""ActivityName"": ""Top-up race"", ""ResKeyName"": ""TotalPurchaseRank"", ""Para1"": """", ""Details"": [  ] },
            { ""ActivityId"": 24, ""ActivityModel"": ""每日充值"", ""ActivityName"": ""Daily top-up race"", ""ResKeyName"": ""OnePurchaseRank"", ""Para1"": """", ""Details"": [  ] },
            { ""ActivityId"": 25, ""ActivityModel"": ""累计消费"", ""ActivityName"": ""Spend race"", ""ResKeyName"": ""AllCostRank"", ""Para1"": """", ""Details"": [  ] },
            { ""ActivityId"": 26, ""ActivityModel"": ""每日消费"", ""ActivityName"": ""Daily spend race"", ""ResKeyName"": ""OneCostRank"", ""Para1"": """", ""Details"": [  ] }
        ]";

        /// <summary>The activities as the client reads them ("activityData"): running from yesterday to seven days on.</summary>
        public static JsonData ActivityData(ICollection<int> running)
        {
            var list = Running(running);
            var today = new DateTimeOffset(DateTime.UtcNow.Date, TimeSpan.Zero);
            foreach (JsonData activity in list)
            {
                activity["BeginDate"] = today.AddDays(-1).ToUnixTimeSeconds().ToString();
                activity["EndDate"] = today.AddDays(7).ToUnixTimeSeconds().ToString();
                foreach (JsonData detail in activity["Details"])
                {
                    detail["RewardList"] = GameSession.EmptyArray();
                    detail["RewardList"].Add(GameSession.Obj("Type", detail["Type"], "ID", 0, "Value", detail["Value"]));
                }
            }
            return list;
        }

        /// <summary>The hero's progress in each step ("heroActivityData"): the value reached, and whether it is claimed.</summary>
        public static JsonData HeroActivityData(HeroRecord hero, ICollection<int> running)
        {
            var list = GameSession.EmptyArray();
            foreach (JsonData activity in Running(running))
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
        public static string Claim(HeroRecord hero, ICollection<int> running, int activityId, int detailId)
        {
            foreach (JsonData status in HeroActivityData(hero, running))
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

        /// <summary>
        /// The wheels' rewards ("turnPlateData"): the boss-kill wheel's eight (bkData) and the VIP diamond wheel's four for each
        /// of its first three spins, with that spin's cost (pdData).
        /// </summary>
        public static JsonData TurnPlateData()
        {
            var bossKill = GameSession.EmptyArray();
            for (int id = 1; id <= 8; id++)
            {
                bossKill.Add(GameSession.Obj("id", id, "weight", 1, "reward_type", id % 2 == 0 ? "Diamond" : "Gold", "reward_id", 0, "reward_num", id % 2 == 0 ? id * 10 : id * 1000));
            }
            var diamond = GameSession.EmptyArray();
            for (int time = 1; time <= 3; time++)
            {
                for (int id = 1; id <= 4; id++)
                {
                    diamond.Add(GameSession.Obj("id", id, "weight", 1, "reward_type", "Diamond", "reward_id", 0, "reward_num", time * 100 + id * 50,
                        "get_time", time, "diamond_cost", time * 100));
                }
            }
            return GameSession.Obj("bkData", bossKill, "pdData", diamond);
        }

        /// <summary>The gift codes (code, reward type, amount); each can be redeemed once per hero.</summary>
        private static readonly string[][] Codes = { new[] { "GIFT100", "Diamond", "100" } };

        /// <summary>A gift code's redemption ("changeCode"): its rewards, or the refusal.</summary>
        public static JsonData ChangeCode(HeroRecord hero, string code)
        {
            foreach (var known in Codes)
            {
                if (known[0] == code)
                {
                    if (hero.CodesUsed.Contains(code))
                    {
                        return GameSession.Obj("isSuccess", false, "error", "This code was already used.");
                    }
                    hero.CodesUsed.Add(code);
                    var rewards = GameSession.EmptyArray();
                    rewards.Add(GameSession.Obj("Type", known[1], "ID", 0, "Value", int.Parse(known[2])));
                    return GameSession.Obj("isSuccess", true, "RewardList", rewards);
                }
            }
            return GameSession.Obj("isSuccess", false, "error", "This code does not exist.");
        }

        private static JsonData Running(ICollection<int> running)
        {
            var list = GameSession.EmptyArray();
            foreach (JsonData activity in JsonMapper.ToObject(Definitions))
            {
                if (running.Contains((int)activity["ActivityId"]))
                {
                    list.Add(activity);
                }
            }
            return list;
        }

        /// <summary>
        /// The value a step's goal is measured by: login days, the diamonds spent today or in all (logConsumeMoney), the
        /// hero's level once the growth fund is bought, the hero's power, the pet lottery score, the diamonds bought in paid packs
        /// today or in all (top-up and rebate).
        /// </summary>
        private static int CurrentValue(HeroRecord hero, string model)
        {
            switch (model)
            {
                case "累计登陆":
                    return hero.LoginDays.Count;
                case "每日消费":
                    return DiamondsSpent(hero, true);
                case "累计消费":
                    return DiamondsSpent(hero, false);
                case "每日充值":
                    return Purchases.DiamondsBought(hero, true);
                case "累计充值":
                case "充值返利":
                    return Purchases.DiamondsBought(hero, false);
                case "宠物排行榜":
                    return hero.PetActivityScore;
                case "战力排行":
                    return hero.UserHeroPower;
                case "成长基金":
                    return hero.OtherRewards["develop_fund"].Contains("\"IsPurchase\":true") ? hero.UserHeroLevel : 0;
            }
            return 0;
        }

        /// <summary>The diamonds the hero spent (logConsumeMoney), today or in all: the spending activities' and boards' measure.</summary>
        public static int DiamondsSpent(HeroRecord hero, bool today)
        {
            int spent = 0;
            foreach (var day in hero.DiamondsSpent)
            {
                if (!today || day.Key == Clock.Today())
                {
                    spent += day.Value;
                }
            }
            return spent;
        }
    }
}
