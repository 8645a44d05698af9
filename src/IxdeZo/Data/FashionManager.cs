/*
 * Holds the catalog of every FashionInfo built from LocalData and answers lookups by fashion id,
 * reward id and slot, plus a weighted random pick for chests. It also builds FashionCptData, a
 * per-slot set of PosId values, from a hero's worn items, from a guild boss's stored ids, or from
 * a hero with one item previewed, and pushes the hero version to a FashionCpt component.
 * InitLocalData must fill the list before any lookup; until then every Find returns null.
 */
using System;
using System.Collections.Generic;
using IxdeZo.Fashion;
using IxdeZo.Role;
using IxdeZo.Utils;

namespace IxdeZo.Data
{
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class FashionManager : Singleton<FashionManager>
    {
        public List<FashionInfo> FashionInfoList;

        public FashionManager()
        {
            FashionInfoList = new List<FashionInfo>();
        }

        /// <summary>
        /// Appends without clearing, so running it a second time duplicates every catalog entry.
        /// </summary>
        [SingletonData("Init", new string[] { })]
        public override void InitLocalData()
        {
            MonoSingleton<LocalData>.Instance.FashionDataList.ForEach(faData =>
            {
                FashionInfoList.Add(new FashionInfo(faData));
            });
        }

        /// <summary>
        /// 宝箱用：随机职业对应部位套装
        /// </summary>
        public FashionInfo GetRandomFashionInfo(FashionPos pos)
        {
            // The current hero type is turned into MatchedHeroType by name, so fashions marked
            // NONE are excluded here, unlike MatchCurHero, and a hero type with no matching name
            // throws.
            var list = FashionInfoList.FindAll(t=>t.FaPosition == pos && t.MatchedType == (MatchedHeroType)Enum.Parse(typeof(MatchedHeroType) ,User.Me.CurHero.HeroType.ToString()));

            var objs = new List<RandomObject>();
            foreach (var t in list)
            {
                var rd = new RandomObject { Id = t.FasionId, Weight = t.Weight };
                // Zero-weight items are left out entirely so they can never be drawn.
                if (rd.Weight != 0)
                {
                    objs.Add(rd);
                }
            }
            // One id is drawn by weight and mapped back to the shared catalog instance, not a
            // copy.
            return GetFashionById(RandomHelper.getTList(objs, 1)[0].Id);
        }

        public FashionInfo GetFashionCopy(int fashionId)
        {
            // Returns an independent shallow copy; an unknown id makes Find return null, so
            // GetCopy throws.
            return FashionInfoList.Find(t => t.FasionId == fashionId).GetCopy();
        }

        public FashionInfo GetFashionById(int id)
        {
            // Returns the shared catalog instance, or null when no entry has this id.
            return FashionInfoList.Find(t => t.FasionId == id);
        }

        public FashionInfo GetFashionByRewardId(int id)
        {
            // Several entries can share a reward id; the first one that fits the current hero
            // wins, otherwise null.
            return FashionInfoList.Find(t => t.RewardId == id && t.MatchCurHero);
        }

        /// <summary>
        /// 当前英雄对应部位装备
        /// </summary>
        public FashionInfo GetHeroFashionByLevel(HeroType type, int level, FashionPos pos)
        {
            // Takes the first entry in the slot with PosId 1 whose type matches the current hero
            // by name.
            return FashionInfoList.Find(t => t.FaPosition == pos && t.PosId == 1 && t.MatchedType == (MatchedHeroType)Enum.Parse(typeof(MatchedHeroType), User.Me.CurHero.HeroType.ToString()));
        }

        /// <summary>
        /// Each slot value is the worn item's PosId, or 0 when the slot is empty; the body value is
        /// the hero's upgrade level.
        /// </summary>
        public FashionCptData GetFashionCptData(HeroInfo heroData)
        {
            return new FashionCptData
            {
                bodyID = heroData.UpgradeLevel,
                helmetID = heroData.BodyFashionList[FashionPos.Helmet] == null ? 0 : heroData.BodyFashionList[FashionPos.Helmet].PosId,
                maskID = heroData.BodyFashionList[FashionPos.Mask] == null ? 0 : heroData.BodyFashionList[FashionPos.Mask].PosId,
                bracerID = heroData.BodyFashionList[FashionPos.Bracer] == null ? 0 : heroData.BodyFashionList[FashionPos.Bracer].PosId,
                weaponID = heroData.BodyFashionList[FashionPos.Weapon] == null ? 0 : heroData.BodyFashionList[FashionPos.Weapon].PosId,
                beltID = heroData.BodyFashionList[FashionPos.Belt] == null ? 0 : heroData.BodyFashionList[FashionPos.Belt].PosId,
                wingID = heroData.BodyFashionList[FashionPos.Wing] == null ? 0 : heroData.BodyFashionList[FashionPos.Wing].PosId
            };
        }

        /// <summary>
        /// 工会战显示部分
        /// </summary>
        public FashionCptData GetFashionCptData(GuildBossInfo bossData)
        {
            // The boss stores slot ids directly, so they are copied as is and the body value is
            // fixed at 1.
            return new FashionCptData
            {
                bodyID = 1,
                helmetID = bossData.FashionData[FashionPos.Helmet],
                maskID = bossData.FashionData[FashionPos.Mask],
                bracerID = bossData.FashionData[FashionPos.Bracer],
                weaponID = bossData.FashionData[FashionPos.Weapon],
                beltID = bossData.FashionData[FashionPos.Belt],
                wingID = bossData.FashionData[FashionPos.Wing]
            };
        }

        /// <summary>
        /// 通过时装信息获取人物穿戴信息
        /// </summary>
        public FashionCptData GetFashionCptData(HeroInfo heroData, FashionInfo fashion)
        {
            // Starts from what the hero wears, then replaces only the given fashion's slot to
            // preview it; wearing helmet PosId 2 and previewing helmet PosId 4 yields helmetID 4
            // with other slots unchanged.
            FashionCptData cptData = new FashionCptData();

            cptData.bodyID = heroData.UpgradeLevel;
            cptData.helmetID = heroData.BodyFashionList[FashionPos.Helmet] == null ? 0 : heroData.BodyFashionList[FashionPos.Helmet].PosId;
            cptData.maskID = heroData.BodyFashionList[FashionPos.Mask] == null ? 0 : heroData.BodyFashionList[FashionPos.Mask].PosId;
            cptData.bracerID = heroData.BodyFashionList[FashionPos.Bracer] == null ? 0 : heroData.BodyFashionList[FashionPos.Bracer].PosId;
            cptData.weaponID = heroData.BodyFashionList[FashionPos.Weapon] == null ? 0 : heroData.BodyFashionList[FashionPos.Weapon].PosId;
            cptData.beltID = heroData.BodyFashionList[FashionPos.Belt] == null ? 0 : heroData.BodyFashionList[FashionPos.Belt].PosId;
            cptData.wingID = heroData.BodyFashionList[FashionPos.Wing] == null ? 0 : heroData.BodyFashionList[FashionPos.Wing].PosId;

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
                // Any other position leaves the worn values as they are.
                default:
                    break;
            }

            return cptData;
        }

        /// <summary>
        /// Applies the current hero's worn set to the player's role; nothing happens when that role
        /// has no FashionCpt.
        /// </summary>
        public void RefreshMyselfRoleFashion()
        {
            FashionCptData cptData = GetFashionCptData(User.Me.CurHero);
            var fashionCpt = RoleManager.Instance.MyHero().GetComponent<FashionCpt>();

            if (fashionCpt != null)
                RoleManager.Instance.MyHero().GetComponent<FashionCpt>().SetFashion(cptData, 0);
        }

        /// <summary>
        /// Same worn set as above, applied to a caller-supplied component; a null component is
        /// ignored.
        /// </summary>
        public void RefreshRoleFashion(FashionCpt faCpt)
        {
            FashionCptData cptData = GetFashionCptData(User.Me.CurHero);

            if (faCpt != null)
                faCpt.SetFashion(cptData, 0);
        }
    }
}
