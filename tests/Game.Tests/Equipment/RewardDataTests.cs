using IxdeZo.Data;
using Xunit;

namespace Game.Tests.Equipment
{
    /// <summary>Rewards built and restored by the game's data code (RewardHelper, CommonRewardData, JewelDropManager).</summary>
    [Collection("Game in this process")]
    public class RewardDataTests
    {
        /// <summary>A pet fragment drawn from a drop group (the tables' pets loaded as the game starts) names its pet, as RewardHelper.GetReward needs.</summary>
        [Fact]
        public void APetFragmentDropKeepsItsPet()
        {
            Singleton<LocalDataManager>.Instance.InitDataAttri();
            Singleton<LocalDataManager>.Instance.InitData();
            var drops = Singleton<JewelDropManager>.Instance;
            drops.DropInfoList.Add(new JewelDropInfo(new JewelDropData { GroupId = 9, Type = "PetFrag", RealId = 1, RewardNum = 3, ChanceInGroup = 1 }));
            var reward = drops.GetRandomDropInGroup(9);
            Assert.Equal(1, reward.pet.PetID);
            Assert.Equal(3, (int)reward.Value);
        }

        /// <summary>Guild gold and soul coins are built from their type and keep their amount through a save (GetSaveData).</summary>
        [Fact]
        public void GuildGoldAndSoulCoinsKeepTheirAmountThroughASave()
        {
            foreach (var type in new[] { CommonRewardType.GuildGold, CommonRewardType.SoulCoin })
            {
                var restored = new CommonRewardData(RewardHelper.GetCommonReward(type, 0, 30).GetSaveData());
                Assert.Equal(type, restored.RewardType);
                Assert.Equal(30, (int)restored.Value);
            }
        }
    }
}
