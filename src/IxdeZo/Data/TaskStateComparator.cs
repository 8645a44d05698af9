// Orders tasks for display by their completion state (claimable, in progress, claimed), then by id.
using System.Collections.Generic;

namespace IxdeZo.Data
{
    public class TaskStateComparator<T> : IComparer<T> where T : BaseTaskInfo
    {
        public int Compare(T x, T y)
        {
            return x.CompareTo(y);
        }
    }
}
