/*
 * A drop table row: one possible reward in a group and its chance within that group.
 */
using System;

namespace IxdeZo.Data
{
    [System.Serializable]
    public class JewelDropData
    {
        public int GroupId;
        public string Type;
        public int RealId;
        public int RewardNum;
        public int ChanceInGroup;
    }
}
