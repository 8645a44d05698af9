using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    /// <summary>
    /// A refine rank: what reaching it costs (gold and items) and the share it adds to the refine
    /// attributes.
    /// </summary>
    public class RefineRankUpInfo
    {
        public int Rank;
        public ObscuredInt GoldCost;
        public float AttriBonus;
        /// <summary>
        /// The items the rank-up uses, with their counts.
        /// </summary>
        public Dictionary<ItemInfo, int> ExtraCostList = new Dictionary<ItemInfo, int>();

        public RefineRankUpInfo(RefineRankUpCostData data)
        {
            Rank = data.Rank;
            GoldCost = data.GoldCost;
            AttriBonus = data.AttriBonus;
            if (string.IsNullOrEmpty(data.ItemCost))
            {
                return;
            }
            foreach (string part in data.ItemCost.Split(','))
            {
                string[] pair = part.Split('#');
                ItemInfo item = Singleton<ItemManager>.Instance.GetItemInfoByID(int.Parse(pair[0]));
                if (item != null)
                {
                    ExtraCostList[item] = int.Parse(pair[1]);
                }
            }
        }

        /// <summary>
        /// True when the current hero has the gold and the items.
        /// </summary>
        public bool IsAffordable
        {
            get
            {
                HeroInfo hero = User.Me.CurHero;
                if ((float)hero.Gold < (int)GoldCost)
                {
                    return false;
                }
                foreach (KeyValuePair<ItemInfo, int> pair in ExtraCostList)
                {
                    if ((int)hero.ItemInfoList[pair.Key] < pair.Value)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
    }
}
