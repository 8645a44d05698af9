using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The weighted draws of the random reward tables: diamonds, items and genius fragments, each
    /// weighted per kind of draw.
    /// </summary>
    public static class EDRandomHelper
    {
        static int WeightOf(RandomType type, int goldOnce, int goldTence, int silverOnce, int silverTence, int store)
        {
            switch (type)
            {
                case RandomType.GoldOnce: return goldOnce;
                case RandomType.GoldTence: return goldTence;
                case RandomType.SilverOnce: return silverOnce;
                case RandomType.SilverTence: return silverTence;
                default: return store;
            }
        }

        static int Draw(List<RandomObject> pool)
        {
            List<RandomObject> picked = IxdeZo.RandomHelper.GetRandomList(pool, 1);
            return picked.Count == 0 ? -1 : picked[0].Id;
        }

        /// <summary>
        /// A diamond amount drawn from SilverDiamondRewardList (0 when the table is empty).
        /// </summary>
        public static int GetRandomDiamondReward()
        {
            List<SilverDiamondRewardData> rows = LocalData.Instance.SilverDiamondRewardList;
            List<RandomObject> pool = new List<RandomObject>();
            for (int i = 0; i < rows.Count; i++)
            {
                pool.Add(new RandomObject { Id = i, Weight = rows[i].Weight });
            }
            int index = Draw(pool);
            return index < 0 ? 0 : rows[index].Value;
        }

        /// <summary>
        /// An item drawn from ItemRandomList with the draw kind's weights (null when none).
        /// </summary>
        public static ItemInfo GetrandomItem(RandomType type)
        {
            List<RandomObject> pool = new List<RandomObject>();
            foreach (ItemRandomClass row in LocalData.Instance.ItemRandomList)
            {
                pool.Add(new RandomObject { Id = row.ItemId, Weight = WeightOf(type, row.GoldOnce, row.GoldTence, row.SilverOnce, row.SilverTence, row.Store) });
            }
            int id = Draw(pool);
            return id < 0 ? null : Singleton<ItemManager>.Instance.GetItemInfoByID(id);
        }

        /// <summary>
        /// A copy of the genius whose fragment a draw gives, from GeniusRandomList with the draw
        /// kind's weights (null when none).
        /// </summary>
        public static GeniusInfo GetRandomGeniusFrag(RandomType type)
        {
            List<RandomObject> pool = new List<RandomObject>();
            foreach (GeniusRandomClass row in LocalData.Instance.GeniusRandomList)
            {
                pool.Add(new RandomObject { Id = row.GeniusId, Weight = WeightOf(type, row.GoldOnce, row.GoldTence, row.SilverOnce, row.SilverTence, row.Store) });
            }
            int id = Draw(pool);
            GeniusInfo genius = id < 0 ? null : Singleton<GeniusManager>.Instance.GetGeniusInfoById(id);
            return genius == null ? null : genius.GetCopy();
        }
    }
}
