/*
 * Holds one talent's static definition: display name and localization tags, effect and growth
 * values, quality, starting level, prices, fragment and weight values, first stage and sources,
 * and the occupations it applies to.
 */
using System;

namespace IxdeZo.Data
{
    /// <summary>
    /// Public fields only, marked [Serializable] so serializers can fill and store instances
    /// directly.
    /// </summary>
    [Serializable]
    public class GeniusData
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID;
        /// <summary>
        /// 天赋名称
        /// </summary>
        public string NameString;
        /// <summary>
        /// 天赋名称针对多语言的tag
        /// </summary>
        public string LocalNameTag;
        public string NameType;
        /// <summary>
        /// 天赋效果
        /// </summary>
        public string EffectString;
        public string LocalEffectTag;
        public float EffectValue;
        public float DevelopValue;
        public int QualityLevel;
        public int InitLevel;
        public int GoldPrice;
        public int DiamondPrice;
        public int ChangeFragNum;
        public int Weight;
        public string CommonDescribe;
        public string LocalDesTag;
        public int FirstOccurStage;
        public string SourcesString;
        public int RequestNum;
        public int GiftNum;
        public int GuildGoldGet;
        /// <summary>
        /// 职业，以"-"分开
        /// </summary>
        public string GeniusOccupationType;

    }
}
