// Stand-in for the game server's genius fragment requests in a guild: each day every member asks for a few fragments of
// the first genius its saved genius data holds, and the other members give them (a few gifts a day each), kept in the store.
using System;
using LitJson;

namespace GameServer
{
    public static class GuildGifts
    {
        private const int RequestNum = 5;
        private const int GiftsADay = 3;

        /// <summary>The guild's requests of today ("geniusRequestList"), with the gifts the hero has left.</summary>
        public static JsonData Requests(Store store, GuildRecord guild, HeroRecord hero)
        {
            Today(guild);
            var list = GameSession.EmptyArray();
            foreach (var uuid in guild.Members)
            {
                var member = store.FindHero(uuid);
                int geniusID = RequestedGenius(member);
                if (geniusID > 0)
                {
                    list.Add(GameSession.Obj("RequestID", uuid, "MemberUUID", uuid, "MemberName", member.UserHeroName, "GeniusID", geniusID,
                        "CurNumber", Received(guild, uuid), "TotalNeedNumber", RequestNum, "MyGiftTimeRemain", GiftsLeft(guild, hero)));
                }
            }
            return list;
        }

        /// <summary>
        /// sendGeniusFrag: the fragments go to another member's request that still needs them, from a hero with gifts left
        /// today; the refusal, or null.
        /// </summary>
        public static string Send(Store store, GuildRecord guild, HeroRecord hero, JsonData data)
        {
            Today(guild);
            string member = data["MemberUUID"].ToString();
            int num = int.Parse(data["Num"].ToString());
            if (!guild.Members.Contains(member) || member == hero.HeroUUID || RequestedGenius(store.FindHero(member)) != int.Parse(data["GeniusID"].ToString()))
            {
                return "no such request";
            }
            if (GiftsLeft(guild, hero) == 0 || Received(guild, member) + num > RequestNum)
            {
                return "this gift cannot be given";
            }
            guild.GiftsReceived[member] = Received(guild, member) + num;
            guild.Givers.Add(hero.HeroUUID);
            store.Write();
            return null;
        }

        /// <summary>A new day (UTC) clears the guild's gifts.</summary>
        private static void Today(GuildRecord guild)
        {
            string today = Clock.Today();
            if (guild.GiftDay != today)
            {
                guild.GiftDay = today;
                guild.GiftsReceived.Clear();
                guild.Givers.Clear();
            }
        }

        private static int Received(GuildRecord guild, string heroUUID)
        {
            return guild.GiftsReceived.ContainsKey(heroUUID) ? guild.GiftsReceived[heroUUID] : 0;
        }

        private static int GiftsLeft(GuildRecord guild, HeroRecord hero)
        {
            return Math.Max(0, GiftsADay - guild.Givers.FindAll(g => g == hero.HeroUUID).Count);
        }

        /// <summary>The first genius of the member's saved genius list (heroGeniusData.GeniusData), or 0.</summary>
        private static int RequestedGenius(HeroRecord member)
        {
            JsonData genius;
            if (member == null || !member.Saved.TryGetValue("heroGeniusData", out genius) || !genius.ContainsKey("GeniusData"))
            {
                return 0;
            }
            var list = JsonMapper.ToObject(genius["GeniusData"].ToString());
            return list.IsArray && list.Count > 0 ? int.Parse(list[0]["ID"].ToString()) : 0;
        }
    }
}
