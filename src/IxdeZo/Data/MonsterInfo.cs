/*
 * Builds a monster's runtime data from a MonsterData row and a MonsterAttriData row, and exposes
 * it through IRoleData. The constructor copies the plain fields, fills FLAttribute from six base
 * stats, records a drop chance for each equipment color, and creates skills and geniuses from
 * manager singletons. Combat values such as MaxHP and Attack are worked out again on every read
 * from SLAttribute, which FLAttribute derives for the current HeroType. Callers then adjust an
 * instance with SetLevel, SetAttribute, SetRatio and the model and scale setters, and GetCopy
 * clones it with its own skill list. OnKilled rolls for at most one equipment drop and pays
 * experience and gold to the current hero.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.DataInterface;
using XLua;
using UnityEngine;

namespace IxdeZo.Data
{
	[Hotfix(HotfixFlag.Stateless)]
	[LuaCallCSharp(GenFlag.No)]
	public class MonsterInfo : IRoleData
    {
        #region IRoleData
        /// <summary>
        /// Returns ModelName, not Name, so SetModelName and SetRandomModelName also change the name
        /// reported here.
        /// </summary>
        public string RoleName
        {
            get
            {
                return ModelName;
            }
        }

        public RoleTypeEnum RoleType
        {
            get
            {
                return RoleTypeEnum.Monster;
            }
        }

        /// <summary>
        /// Reads the obscured level set by SetLevel; before any SetLevel call it holds the default
        /// value.
        /// </summary>
        public int RoleLevel
        {
            get
            {
                return (int)MonsterLevel;
            }
        }

        /// <summary>
        /// Holds the copies made by AddMSkill, in constructor order (skill 1, skill 2, extra
        /// skill), followed by any skills taken from the pet attribute row.
        /// </summary>
        private List<ISkillData> mSkillList = new List<ISkillData>();

        public List<ISkillData> MySkillList {
            get
            {
                return mSkillList;
            }
        }

        /// <summary>
        /// The constructor always gives this list six slots; a null slot means no genius in that
        /// position.
        /// </summary>
        private List<GeniusInfo> myGeniusList = new List<GeniusInfo>();
        public List<GeniusInfo> MonsterGeniusList
        {
            get
            {
                return myGeniusList;
            }
        }

        /// <summary>
        /// Builds a new list on each read that skips the null slots, so adding to or removing from
        /// the result leaves the stored slots unchanged.
        /// </summary>
        public List<IGeniusData> MyGeniusList {
            get
            {
                List<IGeniusData> returnList = new List<IGeniusData>();
                foreach (var item in myGeniusList)
                {
                    if (item != null)
                    {
                        returnList.Add(item);
                    }
                }
                return returnList;
            }
        }

        private List<JewelSkillInfo> myJewelSkillList = new List<JewelSkillInfo>();
        public List<JewelSkillInfo> MyJewelSkillList
        {
            get { return myJewelSkillList; }
        }

        private List<IPetData> myPetList = new List<IPetData>();

        public List<IPetData> MyPetList
        {
            get { return myPetList; }
        }


        private int materialID;
        public int MaterialID
        {
            get
            {
                return materialID;
            }
            private set
            {
                materialID = value;
            }
        }

        /// <summary>
        /// Height and ColliderRadius are constants shared by every monster and do not depend on the
        /// data rows.
        /// </summary>
        public float Height
        {
            get
            {
                return 1.0f;
            }
        }

        public float ColliderRadius
        {
            get
            {
                return 0.3f;
            }
        }

        /// <summary>
        /// Any ShootRange above zero makes the monster a shooter; zero or negative keeps it melee.
        /// SetRandomModelName picks its model group from this value.
        /// </summary>
        public RoleFightMode FightMode
        {
            get
            {
                RoleFightMode returnMode = RoleFightMode.Melee;
                if (ShootRange > 0)
                {
                    returnMode = RoleFightMode.Shoot;
                }
                return returnMode;
            }
        }

        /// <summary>
        /// Flat bonus from MAttriData.PetLife, added on top of the derived HP.
        /// </summary>
        private float petHp;

        /// <summary>
        /// Recomputed on each read, so changes made by SetAttribute or a new HeroType show up at
        /// once. Example: an SL HP of 500 with petHp 50 gives 550.
        /// </summary>
        public float MaxHP
        {
            get
            {
                return SLAttribute.HP + petHp;
            }
        }

        private float petAttack;

        /// <summary>
        /// Uses physical attack for Archer and Warrior types and magic attack for every other type,
        /// then adds petAttack. Example: MagAttack 80 with petAttack 10 gives 90.
        /// </summary>
        public float Attack
        {
            get
            {
                float attack = 0;
                if (DamageType == DamageType.PhysicalDamage)
                {
                    attack = SLAttribute.PhyAttack;
                }
                else
                {
                    attack = SLAttribute.MagAttack;
                }
                return attack + petAttack;
            }
        }

        public float Armour
        {
            get
            {
                return SLAttribute.Armour;
            }
        }

        public float MagicRes
        {
            get
            {
                return SLAttribute.MagicRes;
            }
        }

        public float Dodge
        {
            get
            {
                return SLAttribute.Dodge;
            }
        }

        public float Hit
        {
            get
            {
                return SLAttribute.Hit;
            }
        }

        public float Tenacity
        {
            get
            {
                return SLAttribute.Tenacity;
            }
        }

        public float Crit
        {
            get
            {
                return SLAttribute.Critical;
            }
        }

        public float Arp
        {
            get
            {
                return SLAttribute.Arp;
            }
        }

        public float Mgp
        {
            get
            {
                return SLAttribute.Mgp;
            }
        }

        /// <summary>
        /// Starts at 1; it changes only through SetRandomScale and the two SetBossScale overloads.
        /// </summary>
        private float scaleValue = 1f;
        public float ScaleValue
        {
            get
            {
                return scaleValue;
            }
        }
        #endregion
 
        private int id;
        public int ID
        {
            get
            {
                return id;
            }
            private set
            {
                id = value;
            }
        }

        private string name;
        public string Name
        {
            get
            {
                return name;
            }
            private set
            {
                name = value;
            }
        }

        private string showName;
        public string ShowName
        {
            get
            {
                return showName;
            }
            private set
            {
                showName = value;
            }
        }

        private string title;
        public string Title
        {
            get
            {
                return title;
            }
            private set
            {
                title = value;
            }
        }

        private bool isBoss;
        public bool IsBoss
        {
            get
            {
                return isBoss;
            }
            private set
            {
                isBoss = value;
            }
        }

        private float moveSpeed;
        public float MoveSpeed
        {
            get
            {
                return moveSpeed;
            }
            private set
            {
                moveSpeed = value;
            }
        }

        private float attackInterval;
        public float AttackInterval
        {
            get
            {
                return attackInterval;
            }
            private set
            {
                attackInterval = value;
            }
        }

        private int roleID;
        public int RoleID
        {
            get
            {
                return roleID;
            }
            private set
            {
                roleID = value;
            }
        }

        private string modelName;
        public string ModelName
        {
            get
            {
                return modelName;
            }
            private set
            {
                modelName = value;
            }
        }

        private string showModelName;
        public string ShowModelName
        {
            get
            {
                return showModelName;
            }
            private set
            {
                showModelName = value;
            }
        }

        private int mSkill1ID;
        public int MSkill1_ID
        {
            get
            {
                return mSkill1ID;
            }
            private set
            {
                mSkill1ID = value;
            }
        }

        private int mSkill2ID;
        public int MSkill2_ID
        {
            get
            {
                return mSkill2ID;
            }
            private set
            {
                mSkill2ID = value;
            }
        }

        private int exSkillID;
        public int ExSkill_ID
        {
            get
            {
                return exSkillID;
            }
            private set
            {
                exSkillID = value;
            }
        }

        /// <summary>
        /// Archer and Warrior deal physical damage; any other HeroType deals magic damage.
        /// </summary>
        public DamageType DamageType
        {
            get
            {
                if (HeroType == IxdeZo.Data.HeroType.Archer || HeroType == IxdeZo.Data.HeroType.Warrior)
                {
                    return global::DamageType.PhysicalDamage;
                }
                else
                {
                    return global::DamageType.MagicDamage;
                }
            }
        }

        private float shootRange;
        public float ShootRange
        {
            get
            {
                return shootRange;
            }
            private set
            {
                shootRange = value;
            }
        }

        private int expBase;
        public int Exp_base
        {
            get
            {
                return expBase;
            }
            private set
            {
                expBase = value;
            }
        }

        private int expGrow;
        public int Exp_grow
        {
            get
            {
                return expGrow;
            }
            private set
            {
                expGrow = value;
            }
        }

        private int goldBase;
        public int Gold_base
        {
            get
            {
                return goldBase;
            }
            private set
            {
                goldBase = value;
            }
        }

        private int goldGrow;
        public int Gold_grow
        {
            get
            {
                return goldGrow;
            }
            private set
            {
                goldGrow = value;
            }
        }

        FLAttribute flAttribute;
        public FLAttribute FLAttribute
        {
            get
            {
                return flAttribute; 
            }
        }

        /// <summary>
        /// Derived from FLAttribute on every access rather than stored, so every stat getter that
        /// goes through it repeats the derivation.
        /// </summary>
        public SLAttribute SLAttribute
        {
            get
            {
                return FLAttribute.GetSLAttri(HeroType);
            }
        }

        private HeroType heroType;
        public HeroType HeroType
        {
            get
            {
                return heroType;
            }
            private set
            {
                heroType = value;
            }
        }

        /// <summary>
        /// Stored as ObscuredInt from the anti-cheat library; FinalExp and FinalGold cast it back
        /// to int.
        /// </summary>
        private ObscuredInt monsterLevel;
        public ObscuredInt MonsterLevel
        {
            get
            {
                return monsterLevel;
            }
            private set
            {
                monsterLevel = value;
            }
        }

        /// <summary>
        /// Level 1 gives Exp_base exactly. Example: base 10, grow 5, level 3 gives 10 + 2 * 5 = 20.
        /// Before SetLevel the level is zero, which gives base minus grow.
        /// </summary>
        public ObscuredInt FinalExp
        {
            get
            {
                return Exp_base + ((int)MonsterLevel - 1) * Exp_grow;
            }
        }

        /// <summary>
        /// Same formula as FinalExp with the gold fields. Example: base 20, grow 4, level 5 gives
        /// 20 + 4 * 4 = 36.
        /// </summary>
        public ObscuredInt FinalGold
        {
            get
            {
                return Gold_base + ((int)MonsterLevel - 1) * Gold_grow;
            }
        }

        /// <summary>
        /// Maps each of the five equipment colors to a probability between 0 and 1. TryGetDropEquip
        /// reads it with the indexer, so a color that is missing here would throw.
        /// </summary>
        public Dictionary<EquipColor, float> EquipDropChance = new Dictionary<EquipColor, float>();
		/// <summary>
		/// ExpRatio and GoldRatio are multipliers applied in OnKilled; both start at 1 and change
		/// through SetRatio.
		/// </summary>
		public int ExpRatio = 1;
		public int GoldRatio = 1;

        /// <summary>
        /// The genius and pet steps look up manager singletons, so GeniusManager and
        /// MonsterSkillManager must already be loaded when a monster is built.
        /// </summary>
        public MonsterInfo(MonsterData MData, MonsterAttriData MAttriData)
        {
            ID = MData.ID;
            Name = MData.Name;
            ShowName = MData.ShowName;
            Title = MData.Title;
            IsBoss = MData.IsBoss;
            MoveSpeed = MData.MoveSpeed;
            AttackInterval = MData.AttackInterval;
            RoleID = MData.RoleID;
            ModelName = MData.ModelName;
            ShowModelName = MData.ShowModelName;
            MaterialID = MData.MatId;
            ShootRange = MData.ShootRange;

            Exp_base = MData.Exp_base;
            Exp_grow = MData.Exp_grow;
            Gold_base = MData.Gold_base;
            Gold_grow = MData.Gold_grow;

            MSkill1_ID = MData.MSkill1_ID;
            MSkill2_ID = MData.MSkill2_ID;
            ExSkill_ID = MData.ExSkill_ID;

            // Enum.Parse throws when the text does not match a HeroType member name.
            HeroType = (HeroType)Enum.Parse(typeof(HeroType), MAttriData.HeroType);
            // Starts from an empty attribute set so that only the six stats written below carry
            // values.
            flAttribute = FLAttribute.Empty();

            flAttribute.SetAttriValue(FLAttri.Strength, MAttriData.Strength);
            flAttribute.SetAttriValue(FLAttri.Agility, MAttriData.Agility);
            flAttribute.SetAttriValue(FLAttri.Spirit, MAttriData.Spirit);
            flAttribute.SetAttriValue(FLAttri.Intelligence, MAttriData.Intelligence);
            flAttribute.SetAttriValue(FLAttri.Stamina, MAttriData.Stamina);
            flAttribute.SetAttriValue(FLAttri.Luck, MAttriData.Luck);

            // Each color is added once to a fresh dictionary, so Add cannot hit a duplicate key
            // here.
            EquipDropChance.Add(EquipColor.White, MData.Drop_white);
            EquipDropChance.Add(EquipColor.Green, MData.Drop_green);
            EquipDropChance.Add(EquipColor.Blue, MData.Drop_blue);
            EquipDropChance.Add(EquipColor.Purple, MData.Drop_purple);
            EquipDropChance.Add(EquipColor.Gold, MData.Drop_gold);

            // Skill id 0 means an empty slot, which AddMSkill skips.
            AddMSkill(MSkill1_ID);
            AddMSkill(MSkill2_ID);
            AddMSkill(ExSkill_ID);

            //神格设定
            myGeniusList.Clear();
            // Fills six null placeholders so the genius ids below can be written by index.
            for (int i = 1; i <= 6; i++)
            {
                myGeniusList.Add(null);
            }
            // GeniusId and GeniusLevel are comma-separated lists read in parallel. Example: "3,7"
            // with "2,5" puts genius 3 at level 2 in slot 0 and genius 7 at level 5 in slot 1.
            if (!string.IsNullOrEmpty(MAttriData.GeniusId))
            {
                string[] idArray = MAttriData.GeniusId.Split(',');
                List<int> idList = new List<int>();

                // GeniusLevel is split only when GeniusId is non-empty, and it must then hold at
                // least as many entries as GeniusId. int.Parse throws on any entry that is not a
                // number.
                string[] levelArray = MAttriData.GeniusLevel.Split(',');
                List<int> levelList = new List<int>();
                foreach (var item in idArray)
                {
                    idList.Add(int.Parse(item));
                }
                foreach (var item in levelArray)
                {
                    levelList.Add(int.Parse(item));
                }

                // Only six slots exist, so at most six ids can be placed; slots past the last id
                // stay null.
                for (int i = 0; i < idList.Count; i++)
                {
                    // Each id must exist in the GeniusManager list, because the result of Find has
                    // GetCopy called on it directly. The monster keeps the copy and levels it.
                    GeniusInfo geniusInfo = Singleton<GeniusManager>.Instance.AllGeniusList.Find(t => t.Id == idList[i]).GetCopy();
                    geniusInfo.SetCurrentLevel(levelList[i]);
                    myGeniusList[i] = geniusInfo;
                }
            }

            // These pet values stay fixed after construction and are added in MaxHP and Attack.
            petHp = MAttriData.PetLife;
            petAttack = MAttriData.PetAttack;

            // When a pet attribute row is named, the skills of the temporary pet object are
            // appended to this monster's skill list after the monster skills.
            if (!string.IsNullOrEmpty(MAttriData.PetAttri1))
            {
                TempPetClass petAttri = new TempPetClass(MAttriData.PetAttri1, MAttriData.AttriLevel1);
                for (int i = 0; i < petAttri.MySkillList.Count; i++)
                {
                    MySkillList.Add(petAttri.MySkillList[i]);
                }
            }
        }

        /// <summary>
        /// 克隆
        /// </summary>
        /// <returns></returns>
        public MonsterInfo GetCopy()
        {
            // MemberwiseClone is shallow. The copy gets its own skill list and monster skills, so
            // AddMSkill and SetLevel on it leave this instance alone; it shares the genius, jewel
            // and pet lists, the drop table and the FLAttribute object, so SetAttribute on one
            // affects both.
            MonsterInfo copy = MemberwiseClone() as MonsterInfo;
            // Only MonsterSkillInfo entries are copied; any other ISkillData entry is the same
            // object in both lists.
            copy.mSkillList = mSkillList.ConvertAll(skill => skill is MonsterSkillInfo ? (skill as MonsterSkillInfo).GetCopy() : skill);
            return copy;
        }

        /// <summary>
        /// Stamina, which feeds HP, uses hpScale. Spirit and Intelligence, which feed magic attack,
        /// use magAttackScale; the other three stats use phyAttackScale. This writes into the
        /// FLAttribute object that copies share.
        /// </summary>
        public void SetAttribute(FLAttribute attri, float hpScale, float phyAttackScale, float magAttackScale, HeroType heroType)
        {
            flAttribute.SetAttriValue(FLAttri.Strength, attri.Strength * phyAttackScale);
            flAttribute.SetAttriValue(FLAttri.Agility, attri.Agility * phyAttackScale);
            flAttribute.SetAttriValue(FLAttri.Spirit, attri.Spirit * magAttackScale);
            flAttribute.SetAttriValue(FLAttri.Intelligence, attri.Intelligence * magAttackScale);
            flAttribute.SetAttriValue(FLAttri.Luck, attri.Luck * phyAttackScale);

            flAttribute.SetAttriValue(FLAttri.Stamina, attri.Stamina * hpScale);

            // Changing HeroType also changes DamageType and the SLAttribute derivation, so Attack
            // may switch between physical and magic attack.
            HeroType = heroType;
        }

        /// <summary>
        /// Builds the skill from the MonsterSkillManager entry for this id through its GetCopy, and
        /// appends it to this monster's skill list.
        /// </summary>
        public void AddMSkill(int id)
        {
            if (id == 0)
            {
                return;
            }
            mSkillList.Add(Singleton<MonsterSkillManager>.Instance.MSkillDic[id].GetCopy());
        }

        /// <summary>
        /// Levels the monster and every MonsterSkillInfo in the skill list together; other skill
        /// types in the list keep their own level.
        /// </summary>
        public void SetLevel(int level)
        {
            MonsterLevel = level;

            foreach (var item in mSkillList)
            {
                if (item is MonsterSkillInfo)
                {
                    (item as MonsterSkillInfo).SetLevel(level);
                }
            }
        }

        /// <summary>
        /// Only stores the ratios; they take effect when OnKilled pays the rewards.
        /// </summary>
        public void SetRatio(int gRatio , int expRatio)
        {
			GoldRatio = gRatio;
			ExpRatio = expRatio;
        }


        /// <summary>
        /// Also changes RoleName, which returns ModelName. SetBossScale(void) matches on this
        /// value.
        /// </summary>
        public void SetModelName(string name)
        {
            ModelName = name;
        }

        /// <summary>
        /// Returns null when the roll fails. On success it returns a copy of a random item from the
        /// current stage drop list, with attributes created for the given color.
        /// </summary>
        public EquipInfo TryGetDropEquip(EquipColor color)
        {
            float totalValue = 0;
            // The pet manager's equipment drop bonus scales the chance by (1 + bonus).
            totalValue += Singleton<PetManager>.Instance.AddEquipDrop;

            EquipInfo dropIE = null;
            float dropChange = EquipDropChance[color];
            // Random.Range with ints excludes the upper bound, so ra falls in 1 to 10000.
            int ra = UnityEngine.Random.Range(1, 10001);
			// The chance is turned into a threshold out of 10000 and truncated. Example: chance
			// 0.05 with bonus 0.2 gives 0.05 * 1.2 * 10000 = 600, so ra of 600 or less drops,
			// which is 6%.
			if (ra <= (int)(dropChange * (1 + totalValue) * 10000))
            {
				// The stage drop list must not be empty when a roll succeeds, since the index is
				// taken from its count.
				int ra2 = UnityEngine.Random.Range(0, Singleton<StageManager>.Instance.CurDropList.Count);
				dropIE = Singleton<StageManager>.Instance.CurDropList[ra2].GetCopy();
                dropIE.CreateColorAttribute(color);
            }
            return dropIE;
        }

        /// <summary>
        /// Tries the colors in the order the dictionary enumerates them and stops at the first
        /// success, so a kill yields at most one item, which goes into the current hero's bag.
        /// </summary>
        public EquipInfo OnKilled()
        {
            //随机装备
            EquipInfo newE = null;
            // When no color succeeds, newE is null and the method returns null after still paying
            // experience and gold.
            foreach (var item in EquipDropChance.Keys)
            {
                newE = TryGetDropEquip(item);
                if (newE != null)
                {
                    User.Me.CurHero.AddNewEquipToBag(newE);
                    break;
                }
            }

            // The bonus dictionary is refreshed before use so the extra experience and gold
            // bonuses are current. Example: FinalExp 20, ExpRatio 2 and bonus 0.5 give 20 * 2 *
            // 1.5 = 60 experience, truncated to int.
            BonusManager.UpdateBonusDic();
            //经验与金币
			User.Me.CurHero.AddExp((int)(FinalExp * ExpRatio * (1 + BonusManager.BonusDic[BonusEnum.AllExtraExp])));
			// Gold follows the same pattern with FinalGold, GoldRatio and the extra gold bonus,
			// and is added to the hero as an ObscuredFloat.
			User.Me.CurHero.Gold +=(ObscuredFloat)( FinalGold * GoldRatio * (1 + BonusManager.BonusDic[BonusEnum.AllExtraGold]));

            // Only non-boss kills raise the stage event for a normal monster kill.
            if (!IsBoss)
            {
                Singleton<MessageManager>.Instance.CastEvent("Stage", "NormalMonsterKill");
            }
            return newE;
        }

        /// <summary>
        /// Both indexes must be valid for the MonsterManager melee and shoot groups, because both
        /// groups are read before the fight mode is checked.
        /// </summary>
        public void SetRandomModelName(int index1, int index2)
        {
            // Rolls 0 to 99 and picks index1 for 50 or more, so each index is chosen half the
            // time.
            int curTypeIndex = UnityEngine.Random.Range(0, 100) >= 50 ? index1 : index2;
            string[] meleeGroup = Singleton<MonsterManager>.Instance.MeleeGroup[curTypeIndex];
            string[] shootGroup = Singleton<MonsterManager>.Instance.ShootGroup[curTypeIndex];
            // The group comes from FightMode, which follows ShootRange, so shooters always get a
            // model from the shoot group.
            if (FightMode == RoleFightMode.Melee)
            {
                int randomIndex = UnityEngine.Random.Range(0, meleeGroup.Length);
                ModelName = meleeGroup[randomIndex];
            }
            else
            {
                int randomIndex = UnityEngine.Random.Range(0, shootGroup.Length);
                ModelName = shootGroup[randomIndex];
            }
        }

        /// <summary>
        /// The float overload of Random.Range includes both ends, so the scale lies between 0.85
        /// and 1.15.
        /// </summary>
        public void SetRandomScale()
        {
            scaleValue = UnityEngine.Random.Range(0.85f, 1.15f);
        }

        /// <summary>
        /// Sets 1.8 for each model name listed below and leaves the current scale unchanged for any
        /// other name, so ModelName should be final before this call.
        /// </summary>
        public void SetBossScale()
        {
            switch (ModelName)
            {
                case "Monster_1_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_1_2":
                    scaleValue = 1.8f;
                    break;
                case "Monster_1_3":
                    scaleValue = 1.8f;
                    break;
                case "Monster_2_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_2_2":
                    scaleValue = 1.8f;
                    break;
                case "Monster_2_3":
                    scaleValue = 1.8f;
                    break;
                case "Monster_3_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_3_2":
                    scaleValue = 1.8f;
                    break;
                case "Monster_4_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_4_2":
                    scaleValue = 1.8f;
                    break;
                case "Monster_5_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_5_2":
                    scaleValue = 1.8f;
                    break;
                case "Monster_6_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_6_2":
                    scaleValue = 1.8f;
                    break;
                case "Monster_7_1":
                    scaleValue = 1.8f;
                    break;
                case "Monster_7_2":
                    scaleValue = 1.8f;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets any scale directly, without checking the model name.
        /// </summary>
        public void SetBossScale(float scale)
        {
            scaleValue = scale;
        }
    }
}
