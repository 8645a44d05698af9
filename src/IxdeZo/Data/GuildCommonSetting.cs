// Config row of guild settings: a cost and up to two values, found by ValueDescribe ("CreateGuildCost", "Donate1".."Donate3").
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildCommonSetting
    {
        public string ValueDescribe;
        public float CostValue;
        public float GetValue1;
        public float GetValue2;
    }
}
