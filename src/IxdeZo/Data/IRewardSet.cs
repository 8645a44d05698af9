namespace IxdeZo.Data
{
    /// <summary>
    /// A reward icon that can show a reward (RewardItemUI, RewardJewelItemUI).
    /// </summary>
    public interface IRewardSet
    {
        void SetThisRewardInfo(CommonRewardData reward);
    }
}
