/*
 * A drop table row prepared for random selection, with the reward id and chance stored in the
 * inherited Id and Weight.
 */
using UnityEngine;
using System;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp(GenFlag.No)]
	[Hotfix(HotfixFlag.Stateless)]
    public class JewelDropInfo : RandomObject
    {
        public int GroupId;
        public CommonRewardType DropType;
        public int RewardNum;

        public JewelDropInfo(JewelDropData dropData)
        {
            GroupId = dropData.GroupId;
            // Enum.Parse throws ArgumentException when Type is not a CommonRewardType name.
            DropType = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), dropData.Type);
            Id = dropData.RealId;
            RewardNum = dropData.RewardNum;
            Weight = dropData.ChanceInGroup;
        }
    }
}
