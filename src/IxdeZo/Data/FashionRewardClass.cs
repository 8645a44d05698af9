namespace IxdeZo.Data
{
    /// <summary>
    /// A fashion reward named by its reward id (FashionData.RewardId): the fashion that matches
    /// the hero receiving it.
    /// </summary>
    public class FashionRewardClass
    {
        public int RewardId;

        public FashionRewardClass(int rewardId)
        {
            RewardId = rewardId;
        }
    }
}
