// Orders activity steps for display: claimable first, then not reached, then claimed; by id within each.
using System.Collections.Generic;

namespace IxdeZo.Data
{
    public class ActivityDetailComparer<T> : IComparer<T> where T : ActivityDetailInfo
    {
        public int Compare(T x, T y)
        {
            int rankX = Rank(x.Status);
            int rankY = Rank(y.Status);
            // Status rank decides first, so a claimable step (rank 0) sorts before an unreached
            // one (1) even when its DetailId is larger.
            if (rankX != rankY)
            {
                return rankX.CompareTo(rankY);
            }
            // Equal ranks fall back to ascending DetailId; e.g. claimed steps 7 and 3 come out as
            // 3, 7.
            return x.DetailId.CompareTo(y.DetailId);
        }

        private static int Rank(ActivityDetailStatus status)
        {
            switch (status)
            {
                case ActivityDetailStatus.COMPLETE_BUT_NOT_RECEIVED:
                    return 0;
                case ActivityDetailStatus.NOT_COMPLETE:
                    return 1;
                // Claimed steps and any other status share the last rank.
                default:
                    return 2;
            }
        }
    }
}
