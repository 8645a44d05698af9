// Another player as leaderboards, the arena and profiles show them: a HeroInfo built from the server's summary row.
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    public class PvpSimpleInfo : HeroInfo
    {
        /// <summary>
        /// The server's combined level: upgrade and rebirth levels alternate, so 5 means
        /// upgrade 3 and rebirth 2.
        /// </summary>
        private int totalLevel;
        protected Dictionary<int, PetInfo> petSlot = new Dictionary<int, PetInfo> { { 1, null }, { 2, null }, { 3, null } };

        public int CardType;
        public int Privilege;

        public PvpSimpleInfo(string uuid, int power, string name, HeroType type, int level, int rank, int cardType, int privilege, int upgradeLevel, int stage, int score)
        {
            HeroData heroData = MonoSingleton<LocalData>.Instance.HeroDataList.Find(hd => hd.HeroType == type.ToString());
            if (heroData != null)
            {
                ID = heroData.ID;
                HeroName = heroData.Name;
                attriGrowth = new FLAttriGrowth(heroData);
            }
            HeroType = type;
            InitClassData();
            MySimpleGuildData = new SimpleGuildData();

            HeroUUID = uuid;
            TotalPower = power;
            UserHeroName = name;
            CurLevel = level;
            CurrentPvpRank = rank;
            CardType = cardType;
            Privilege = privilege;
            totalLevel = upgradeLevel;
            curMaxStage = stage;
            BonusScore = score;
        }

        /// <summary>
        /// A player of the same class as the given hero, to be filled from server data.
        /// </summary>
        protected PvpSimpleInfo(HeroInfo hero)
        {
            ID = hero.ID;
            HeroName = hero.HeroName;
            HeroType = hero.HeroType;
            attriGrowth = hero.AttriGrowth;
            InitClassData();
            MySimpleGuildData = new SimpleGuildData();
        }

        public ObscuredInt FightPower { get { return TotalPower; } }

        public int TotalLevel { get { return totalLevel; } protected set { totalLevel = value; } }

        public override int UpgradeLevel { get { return totalLevel / 2 + totalLevel % 2; } }

        public int RebornLevel { get { return totalLevel / 2; } }

        public override Dictionary<int, PetInfo> CurrentPetSlot { get { return petSlot; } }

        public override List<PetInfo> MyPetInfoList
        {
            get
            {
                List<PetInfo> list = new List<PetInfo>();
                foreach (PetInfo pet in petSlot.Values)
                {
                    if (pet != null)
                    {
                        list.Add(pet);
                    }
                }
                return list;
            }
        }

        public override List<DataInterface.IPetData> MyPetList
        {
            get
            {
                return MyPetInfoList.ConvertAll(p => (DataInterface.IPetData)p);
            }
        }

        public override List<TotemInfo> MyTotemInfo { get { return new List<TotemInfo>(); } }

        public override Dictionary<ObscuredInt, ObscuredInt> MyJewelList { get { return new Dictionary<ObscuredInt, ObscuredInt>(); } }

        public override List<JewelSkillInfo> MyJewelSkillList { get { return new List<JewelSkillInfo>(); } }

        /// <summary>
        /// Another player's attributes come from their level and pets; nothing of the local
        /// player's equipment, guild or saves is involved.
        /// </summary>
        public override void UpdateFinalAttribute()
        {
            finalFLAttribute = BaseFLAttribute;
            finalAttribute = finalFLAttribute.GetSLAttri(HeroType);
            foreach (PetInfo pet in MyPetInfoList)
            {
                finalAttribute += pet.GetAttribute();
            }
        }
    }
}
