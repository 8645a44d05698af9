// A page of the leaderboard window (its object's name picks the board: rank_power, rank_bonus, rank_stage, rank_pvp, rank_guild, rank_guildBattle): the rows and the player's own rank.
using System.Collections.Generic;
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// Fills one leaderboard page from EDTotalRankManager, or from PvpManager for PVP, by switching
    /// on its GameObject's name, and sets the player's own rank label. Awake finds the scroll view
    /// and the label, so it must run before ClosePanel or RefreshUI. Each board builds its own
    /// LoopItemData rows and hands them to the scroll view with a matching init callback. That
    /// callback casts the row back and fills the row widget. A rank of zero or below, or a missing
    /// guild, shows "-".
    /// </summary>
    public class baseRankPage : MonoBehaviour
    {
        private LoopScrollView rankScrollView;
        private UILabel label_myRank;

        private void Awake()
        {
            rankScrollView = MMUIHelper.FindDeepChild<LoopScrollView>(gameObject, "rankScrollView");
            label_myRank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_myRank");
        }

        /// <summary>
        /// Hides the rows until the board's data arrives.
        /// </summary>
        public void ClosePanel()
        {
            rankScrollView.gameObject.SetActive(false);
        }

        public void RefreshUI()
        {
            rankScrollView.gameObject.SetActive(true);
            List<LoopItemData> rows = new List<LoopItemData>();
            EDTotalRankManager ranks = EDTotalRankManager.Instance;
            HeroInfo me = User.Me.CurHero;
            // The guild boards return early because they use their own row types and callbacks.
            // The player boards break out to the shared call below, which uses OnInitPlayer.
            switch (gameObject.name)
            {
                case "rank_guild":
                    ranks.GuildTotalPowerRank.ForEach(g => rows.Add(new GuildRankItemUI.GuildInfoData(g)));
                    label_myRank.text = ranks.MyGuild == null || ranks.MyGuild.Rank <= 0 ? "-" : ranks.MyGuild.Rank.ToString();
                    rankScrollView.CommonInitOrReset(rows, OnInitGuild);
                    return;
                case "rank_guildBattle":
                    ranks.GuildBattleRank.ForEach(g => rows.Add(new GuildBattleRankItemUI.GuildBattleRankInfoData(g)));
                    label_myRank.text = ranks.MyGuildBattleInfo == null || ranks.MyGuildBattleInfo.Rank <= 0 ? "-" : ranks.MyGuildBattleInfo.Rank.ToString();
                    rankScrollView.CommonInitOrReset(rows, OnInitGuildBattle);
                    return;
                case "rank_bonus":
                    AddPlayers(rows, ranks.BonusRank);
                    label_myRank.text = MyRank(me.BonusRank);
                    break;
                case "rank_stage":
                    AddPlayers(rows, ranks.StageRank);
                    label_myRank.text = MyRank(me.StageRank);
                    break;
                case "rank_pvp":
                    AddPlayers(rows, Singleton<PvpManager>.Instance.PvpRankList);
                    label_myRank.text = MyRank(me.CurrentPvpRank);
                    break;
                // Covers rank_power and any name not listed above.
                default:
                    AddPlayers(rows, ranks.PowerRank);
                    label_myRank.text = MyRank(me.PowerRank);
                    break;
            }
            rankScrollView.CommonInitOrReset(rows, OnInitPlayer);
        }

        private static void AddPlayers(List<LoopItemData> rows, List<PvpSimpleInfo> players)
        {
            // Ranks come from list position: players[0] is rank 1 and players[4] is rank 5, so the
            // list must already be in rank order.
            for (int i = 0; i < players.Count; i++)
            {
                rows.Add(new PlayerRankItemUI.PlayerRankData(players[i], i + 1));
            }
        }

        private static string MyRank(int rank)
        {
            // E.g. 0 or -1 gives "-", and 12 gives "12".
            return rank <= 0 ? "-" : rank.ToString();
        }

        private void OnInitPlayer(LoopItemObject item, LoopItemData data)
        {
            // The cast only holds for rows built by AddPlayers. A row of another type here throws
            // InvalidCastException.
            PlayerRankItemUI.PlayerRankData row = (PlayerRankItemUI.PlayerRankData)data;
            item.widget.GetComponent<PlayerRankItemUI>().SetPlayer(row.ThisPlayer, row.Rank);
        }

        private void OnInitGuild(LoopItemObject item, LoopItemData data)
        {
            // Expects the GuildInfoData rows built in the rank_guild case.
            item.widget.GetComponent<GuildRankItemUI>().SetThisGuild(((GuildRankItemUI.GuildInfoData)data).ThisGuildInfo);
        }

        private void OnInitGuildBattle(LoopItemObject item, LoopItemData data)
        {
            // Expects the GuildBattleRankInfoData rows built in the rank_guildBattle case.
            item.widget.GetComponent<GuildBattleRankItemUI>().SetThisGuild(((GuildBattleRankItemUI.GuildBattleRankInfoData)data).ThisGuildInfo);
        }
    }
}
