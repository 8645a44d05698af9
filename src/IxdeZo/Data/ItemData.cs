/*
 * Holds one row of the item config table as plain serializable fields, with no behaviour of its
 * own, to be filled from that table.
 */
using UnityEngine;
using System;
using LitJson;
using Random =UnityEngine.Random;
using IxdeZo;

namespace IxdeZo.Data
{
    #region 声明：根据配置表转化而来的道具数据类
    /// <summary>
    /// 根据配置表转化而来的ItemData是配置表配置项的映射(一一对应)
    /// 游戏中的任何系统逻辑都不会引用配置表类型的ItemData
    /// </summary>
    [Serializable]
    public class ItemData
    {
        /// <summary>
        /// Identifies the config row; nothing in this class enforces that it is unique.
        /// </summary>
        public int ID;

        //道具名称
        public string Name;

        public string LocalNameTag;

        //道具描述
        public string Description;

        public string LocalDesTag;

        //道具基础价值
        public int SellPrice;

        public string IColor;

        //道具的基础价格
        public int GoldPrice;
        //道具的基础价格
        public int DiamondPrice;

        public string ItemFromType;

        //来源位置，如果为位置为【无限制】则为-1
        public int FromDungeonId;

        //道具基础价格
        public int CommonDiamondPrice;

        //是否需要剩余数目
        public bool NeedRemain;

        //使用数值
        public int UsedValue;

        //道具类型
        public string ThisItemType;

        //道具的图标
        public string ItemIconName;
    }
    #endregion
}
