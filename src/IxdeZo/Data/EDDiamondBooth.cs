using System;

namespace IxdeZo.Data
{

    #region 数据
    /// <summary>
    /// 每天红钻、特权红钻次数控制
    /// </summary>
    [Serializable]
    public class PlateRewardData
    {
        /// <summary>
        /// 编号
        /// </summary>
        public int id;
        /// <summary>
        ///  权重
        /// </summary>
        public int weight;
        /// <summary>
        ///  奖励类型
        /// </summary>
        public string reward_type;
        /// <summary>
        ///  奖励编号
        /// </summary>
        public int reward_id;
        /// <summary>
        /// 数量
        /// </summary>
        public int reward_num;

    }

    /// <summary>
    /// Adds a per-entry cap and a diamond cost to the weighted reward fields inherited from
    /// PlateRewardData.
    /// </summary>
    [Serializable]
    public class PrivilegeDiamondData : PlateRewardData
    {
        /// <summary>
        /// 最大次数
        /// </summary>
        public int get_time;
        /// <summary>
        /// 消耗的钻石数量
        /// </summary>
        public int diamond_cost;
    }
    #endregion
}
