using System;
namespace IxdeZo.Data
{
    [Serializable]
    public class PetDrawingRewardPoolData
    {
        /// <summary>
        /// Rows sharing a GroupId form one drop pool picked by a stage's random event.
        /// </summary>
        public int GroupId;

        /// <summary>
        /// 类型: 如金币、宠物蛋
        /// </summary>
        public string Type;

        /// <summary>
        /// Id of the reward within its Type.
        /// </summary>
        public int RealId;

        /// <summary>
        /// 数量
        /// </summary>
        public int Num;

        /// <summary>
        /// 组内权重：同组padroll ref:数值策划
        /// </summary>
        public int ChanceInGroup;

        /// <summary>
        /// 宠物权重：roll宠物 ref:数值策划
        /// </summary>
        public int Weight;
    }

    [Serializable]
    public class PetRandomEventData
    {
        /// <summary>
        /// 关卡的SSId
        /// </summary>
        public int SSId;

        /// <summary>
        /// 从PetDropPool中roll宠物10#20,11#40,21#40
        /// </summary>
        public string PDropData;
    }
}
