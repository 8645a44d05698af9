// A row of a player leaderboard (power, stage, bonus, arena): rank (a medal for the first three), head, name plate and power.
using FensaVel.UI;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.UI
{
    /// <summary>
    /// One leaderboard row: SetPlayer fills the rank, head, name plate and power, and a click on
    /// the row opens the simple info of the player last set.
    /// </summary>
    public class PlayerRankItemUI : MonoBehaviour
    {
        /// <summary>
        /// Loop scroll data for one row, carrying the player and rank that SetPlayer is called
        /// with.
        /// </summary>
        public class PlayerRankData : LoopItemData
        {
            public PvpSimpleInfo ThisPlayer;
            public int Rank;

            public PlayerRankData(PvpSimpleInfo player, int rank)
            {
                ThisPlayer = player;
                Rank = rank;
            }
        }

        private UILabel label_rank;
        private UISprite sprite_honour;
        private UISprite headIcon;
        private GameObject HeroName;
        private UILabel label_power;
        /// <summary>
        /// Set by SetPlayer and read by the click handler when the row is clicked.
        /// </summary>
        private PvpSimpleInfo thisPlayer;

        private void Awake()
        {
            label_rank = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_rank");
            sprite_honour = MMUIHelper.FindDeepChild<UISprite>(gameObject, "sprite_honour");
            headIcon = MMUIHelper.FindDeepChild<UISprite>(gameObject, "headIcon");
            HeroName = MMUIHelper.FindDeepChild(gameObject, "HeroName").gameObject;
            label_power = MMUIHelper.FindDeepChild<UILabel>(gameObject, "label_power");
            // The FriendInfo is built with only the shown player's UUID.
            UIEventListener.Get(gameObject).onClick = go =>
                Singleton<FriendsManager>.Instance.ShowSimpleInfo(new FriendInfo { UUID = thisPlayer.HeroUUID });
        }

        public void SetPlayer(PvpSimpleInfo player, int rank)
        {
            thisPlayer = player;
            // Ranks 1 to 3 get a medal sprite and hide the number: rank 2 shows "5.5_2_2", while
            // rank 4 or rank 0 shows the label instead.
            bool medal = rank >= 1 && rank <= 3;
            sprite_honour.gameObject.SetActive(medal);
            label_rank.gameObject.SetActive(!medal);
            if (medal)
            {
                sprite_honour.spriteName = "5.5_2_" + rank;
            }
            // Written even when the label is hidden, so it holds the current rank either way.
            label_rank.text = rank.ToString();
            headIcon.spriteName = HeroUIUtil.GetHeroHeadIconName(player.HeroType);
            HeroName.GetComponent<HeroNameUI>().RefreshName(player.UserHeroName, player.RebornLevel, player.CardType, (int)player.CurLevel);
            // Power is cut to a whole number before formatting: 12345.7 goes in as ": 12345".
            label_power.text = LocalizationHelper.FormatString("LOCAL_TEXT_CS_70", ": " + (int)player.FightPower);
        }
    }
}
