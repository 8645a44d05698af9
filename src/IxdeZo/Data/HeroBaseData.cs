// The game's summary of one of the account's heroes, as the server's login reply lists them (userHeroInfo).
using System;
using System.Collections.Generic;
using IxdeZo.Fashion;

namespace IxdeZo.Data
{
    [Serializable]
    public class HeroBaseData
    {
        public string HeroUUID;
        public string UserHeroName;
        /// <summary>A HeroType member name.</summary>
        public string HeroType;
        public string UserHeroLevel;
        public string UserHeroPower;
        public float Strength;
        public float Spirit;
        public float Intelligence;
        public float Agility;
        public float Stamina;
        public float Luck;
        /// <summary>The hero's upgrade level, the body its model wears.</summary>
        public int UpgradeLevel;
        /// <summary>The worn fashions as saved (heroFashionData's WearFashionData: a FashionSaveData list in JSON).</summary>
        public string WearFashionData;

        /// <summary>What the hero's model wears: its body by upgrade level and each worn fashion by position.</summary>
        public FashionCptData GetFashionInfo()
        {
            FashionCptData cptData = new FashionCptData();
            cptData.bodyID = UpgradeLevel > 0 ? UpgradeLevel : 1;
            if (string.IsNullOrEmpty(WearFashionData))
            {
                return cptData;
            }
            List<FashionSaveData> wearList = JsonHelper.JsonToClasses<FashionSaveData>(WearFashionData);
            foreach (FashionSaveData saveData in wearList)
            {
                FashionInfo fashion = Singleton<FashionManager>.Instance.GetFashionById(saveData.FashionId);
                if (fashion == null)
                {
                    continue;
                }
                switch (fashion.FaPosition)
                {
                    case FashionPos.Helmet:
                        cptData.helmetID = fashion.PosId;
                        break;
                    case FashionPos.Mask:
                        cptData.maskID = fashion.PosId;
                        break;
                    case FashionPos.Bracer:
                        cptData.bracerID = fashion.PosId;
                        break;
                    case FashionPos.Weapon:
                        cptData.weaponID = fashion.PosId;
                        break;
                    case FashionPos.Belt:
                        cptData.beltID = fashion.PosId;
                        break;
                    case FashionPos.Wing:
                        cptData.wingID = fashion.PosId;
                        break;
                }
            }
            return cptData;
        }
    }
}
