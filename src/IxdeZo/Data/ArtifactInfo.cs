/*
 * Holds one artifact's config row, its level and its activate and double flags per slot, indexed 0
 * to 3 for Attri1 to Attri4. It is built fresh from a config row (level 1, nothing active) or from
 * save data. CanActivate and CanDouble compare the current hero's passed stage in the artifact's
 * dungeon with each slot's stages. GetFinalAttribute sums the active slots into an SLAttribute,
 * and GetSaveData writes the flags back in the save's field order.
 */
using System;

namespace IxdeZo.Data
{
    /// <summary>
    /// An artifact of the hero: four attributes that the artifact's dungeon activates, and later
    /// doubles, as the hero passes its stages.
    /// </summary>
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class ArtifactInfo
    {
        ArtifactData data;

        public int Id { get; private set; }
        public int Level { get; private set; }
        /// <summary>
        /// Index i is slot i+1 of the config row; every loop assumes length 4.
        /// </summary>
        public bool[] IsActivateAttri = new bool[4];
        public bool[] IsDoubleAttri = new bool[4];

        public string LocalName { get { return LocalizationHelper.FormatString(data.NameTag); } }

        public ArtifactInfo(ArtifactData artifactData)
        {
            data = artifactData;
            Id = artifactData.Id;
            Level = 1;
        }

        public ArtifactInfo(ArtifactSaveData saveData)
        {
            // A missing row falls back to one with only Id and no attribute names, so CanActivate
            // and GetFinalAttribute skip every slot while the saved flags are kept.
            data = LocalData.Instance.ArtifactDataList.Find(a => a.Id == saveData.Id) ?? new ArtifactData { Id = saveData.Id };
            Id = saveData.Id;
            Level = saveData.Level;
            IsActivateAttri[0] = saveData.IsActivateAttri1;
            IsActivateAttri[1] = saveData.IsActivateAttri2;
            IsActivateAttri[2] = saveData.IsActivateAttri3;
            IsActivateAttri[3] = saveData.IsActivateAttri4;
            IsDoubleAttri[0] = saveData.IsDoubleAttri1;
            IsDoubleAttri[1] = saveData.IsDoubleAttri2;
            IsDoubleAttri[2] = saveData.IsDoubleAttri3;
            IsDoubleAttri[3] = saveData.IsDoubleAttri4;
        }

        public int DungeonId { get { return data.DungeonId; } }

        /// <summary>
        /// Any index other than 0 to 2 reads slot 4.
        /// </summary>
        string AttriName(int i) { return i == 0 ? data.Attri1 : i == 1 ? data.Attri2 : i == 2 ? data.Attri3 : data.Attri4; }
        float AttriValue(int i) { return i == 0 ? data.Value1 : i == 1 ? data.Value2 : i == 2 ? data.Value3 : data.Value4; }
        int ActivateStage(int i) { return i == 0 ? data.ActivateStage1 : i == 1 ? data.ActivateStage2 : i == 2 ? data.ActivateStage3 : data.ActivateStage4; }
        int DoubleStage(int i) { return i == 0 ? data.DoubleStage1 : i == 1 ? data.DoubleStage2 : i == 2 ? data.DoubleStage3 : data.DoubleStage4; }

        /// <summary>
        /// The stage the hero has passed in this artifact's dungeon.
        /// </summary>
        int PassedStage
        {
            get
            {
                int stage;
                // Reads the current hero's pass list, so CurHero must be set; a dungeon not in the
                // list counts as stage 0.
                return User.Me.CurHero.DungeonPassList.TryGetValue(data.DungeonId, out stage) ? stage : 0;
            }
        }

        /// <summary>
        /// True when an attribute not yet activated can be.
        /// </summary>
        public bool CanActivate
        {
            get
            {
                for (int i = 0; i < 4; i++)
                {
                    // Strictly greater: with ActivateStage 3, PassedStage 3 is not enough and 4
                    // is.
                    if (!IsActivateAttri[i] && !string.IsNullOrEmpty(AttriName(i)) && PassedStage > ActivateStage(i))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True when an activated attribute not yet doubled can be.
        /// </summary>
        public bool CanDouble
        {
            get
            {
                for (int i = 0; i < 4; i++)
                {
                    // Only active slots qualify, with the same strict comparison against
                    // DoubleStage.
                    if (IsActivateAttri[i] && !IsDoubleAttri[i] && PassedStage > DoubleStage(i))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// The activated attributes, doubled ones counted twice.
        /// </summary>
        public SLAttribute GetFinalAttribute()
        {
            SLAttribute attri = SLAttribute.Empty();
            for (int i = 0; i < 4; i++)
            {
                if (!IsActivateAttri[i] || string.IsNullOrEmpty(AttriName(i)))
                {
                    continue;
                }
                // Enum.Parse throws when an attribute name is not an SLAttri member.
                SLAttri type = (SLAttri)Enum.Parse(typeof(SLAttri), AttriName(i));
                // Adds rather than sets, so slots of the same attribute stack; e.g. values 5 and
                // 3, with the 3 doubled, give 11.
                attri.SetAttriValue(type, attri.GetAttri(type) + AttriValue(i) * (IsDoubleAttri[i] ? 2 : 1));
            }
            return attri;
        }

        public ArtifactSaveData GetSaveData()
        {
            // The reverse of the save constructor: slot i goes to field i+1.
            return new ArtifactSaveData
            {
                Id = Id,
                Level = Level,
                IsActivateAttri1 = IsActivateAttri[0],
                IsActivateAttri2 = IsActivateAttri[1],
                IsActivateAttri3 = IsActivateAttri[2],
                IsActivateAttri4 = IsActivateAttri[3],
                IsDoubleAttri1 = IsDoubleAttri[0],
                IsDoubleAttri2 = IsDoubleAttri[1],
                IsDoubleAttri3 = IsDoubleAttri[2],
                IsDoubleAttri4 = IsDoubleAttri[3]
            };
        }
    }
}
