using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Splits free attribute points by a hero type's recommended shares.
    /// </summary>
    public class HeroRecomGrowInfo
    {
        Dictionary<FLAttri, float> shares = new Dictionary<FLAttri, float>();

        public HeroRecomGrowInfo(HeroAttriRecomData data)
        {
            if (data == null)
            {
                return;
            }
            shares.Add(FLAttri.Strength, data.Strength);
            shares.Add(FLAttri.Agility, data.Agility);
            shares.Add(FLAttri.Intelligence, data.Intelligence);
            shares.Add(FLAttri.Spirit, data.Spirit);
            shares.Add(FLAttri.Stamina, data.Stamina);
            shares.Add(FLAttri.Luck, data.Luck);
        }

        /// <summary>
        /// Whole points per attribute in proportion to the shares, adding up to exactly num; the
        /// points lost to rounding go to the attribute with the largest share.
        /// </summary>
        public FLAttribute GetRecomAttri(int num)
        {
            FLAttribute attri = FLAttribute.Empty();
            float total = 0;
            FLAttri largest = FLAttri.Strength;
            foreach (KeyValuePair<FLAttri, float> pair in shares)
            {
                if (pair.Value > 0)
                {
                    total += pair.Value;
                    if (pair.Value > shares[largest])
                    {
                        largest = pair.Key;
                    }
                }
            }
            if (num <= 0)
            {
                return attri;
            }
            if (total <= 0)
            {
                attri.SetAttriValue(largest, num);
                return attri;
            }
            int given = 0;
            foreach (KeyValuePair<FLAttri, float> pair in shares)
            {
                if (pair.Value <= 0)
                {
                    continue;
                }
                int points = (int)Math.Floor(num * pair.Value / total);
                attri.SetAttriValue(pair.Key, points);
                given += points;
            }
            attri.AddAttriValue(largest, num - given);
            return attri;
        }
    }
}
