// The game's weighted draw: picks entries of a RandomObject list with chances proportional to their Weight.
using System.Collections.Generic;
using IxdeZo.Data;

namespace IxdeZo
{
    public static class RandomHelper
    {
        /// <summary>
        /// count independent draws (an entry may come more than once), each picking an entry with
        /// chance Weight / total weight. An empty list or a zero total gives an empty list.
        /// </summary>
        public static List<T> GetRandomList<T>(List<T> list, int count) where T : RandomObject
        {
            List<T> result = new List<T>();
            double total = 0;
            foreach (T item in list)
            {
                double weight = item.Weight;
                if (weight > 0)
                {
                    total += weight;
                }
            }
            if (total <= 0)
            {
                return result;
            }
            for (int i = 0; i < count; i++)
            {
                double roll = UnityEngine.Random.value * total;
                T picked = default(T);
                foreach (T item in list)
                {
                    double weight = item.Weight;
                    if (weight <= 0)
                    {
                        continue;
                    }
                    picked = item;
                    if (roll < weight)
                    {
                        break;
                    }
                    roll -= weight;
                }
                result.Add(picked);
            }
            return result;
        }

        /// <summary>The same weighted draw as GetRandomList.</summary>
        public static List<T> getTList<T>(List<T> list, int count) where T : RandomObject
        {
            return GetRandomList(list, count);
        }
    }
}
