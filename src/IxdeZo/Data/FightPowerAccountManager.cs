/*
 * Tracks the current hero's combat power as five stored parts (attributes, skills, talents, pets,
 * jewels) and writes their sum to TotalPower. InitEventListener subscribes EventHandler to the
 * "TotalPower" message type. The key "RefreshAll" recomputes every part without notifying anyone.
 * Any other key is parsed as a PowerChangeTriggerEnum and recomputes only the matching parts,
 * raises the MaxFight statistic and casts a "TotalPowerChange" event carrying display lines for
 * the change. A partial refresh reuses the stored values of the other parts, so those are only as
 * current as the last refresh that set them.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using FensaVel.UI;
using System.Collections;
using System.Collections.Generic;
using System;
namespace IxdeZo.Data
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class FightPowerAccountManager : Singleton<FightPowerAccountManager>
    {
        /// <summary>
        /// Only the "TotalPower" message type is subscribed, so every key EventHandler sees arrives
        /// through that one registration.
        /// </summary>
        [SingletonData("InitEventListener", new string[] { })]
        public override void InitEventListener()
        {
            Register("TotalPower");
        }
        public void Register(string type)
        {
            MessageManager.Instance.AddListener(EventHandler, type);
        }
        public void Obsolete()
        {
        }

        public void EventHandler(string key, Hashtable hash)
        {
            if (key == "RefreshAll")
            {
                RefreshAllPower();
            }
            else
            {
                // Enum.Parse is case-sensitive and throws ArgumentException for a key that is
                // neither a member name nor a number; a numeric key that matches no member parses
                // anyway and falls through to the default case.
                PowerChangeTriggerEnum type = (PowerChangeTriggerEnum)Enum.Parse(typeof(PowerChangeTriggerEnum), key);
                TriggerRefreshPower(type);
            }
        }

        /// <summary>
        /// 计算战斗力直接调用
        /// </summary>
        private void RefreshAllPower()
        {
            // 计算英雄基础战斗力的时候就一定要update英雄最后的属性finalAttribute
            User.Me.CurHero.UpdateFinalAttribute();

            // GetPoint reads FinalAttribute, so UpdateFinalAttribute must run first or the
            // attribute part is computed from stale stats.
            PowerFromAttri = EquipManager.Instance.GetPoint(User.Me.CurHero.FinalAttribute);
            PowerFromSkill = SkillManager.Instance.GetAllSkillFightPower();
            PowerFromGenius = GeniusManager.Instance.GetCurrentGeniusFightPower();
            PowerFromPet = PetManager.Instance.GetAllPetsFightPower();
            PowerFromJewel = JewelManager.Instance.GetFightPower();

            // Unlike TriggerRefreshPower, this path neither raises MaxFight nor casts a change
            // event.
            User.Me.CurHero.TotalPower = PowerFromAttri + PowerFromSkill + PowerFromGenius + PowerFromPet + PowerFromJewel;
        }
        /// <summary>
        /// 单独调整战斗力
        /// </summary>
        /// <param name="type">Type.</param>
        public void TriggerRefreshPower(PowerChangeTriggerEnum type)
        {
            // Staying null means no event is cast: the default case leaves it null, and
            // GetPointChange returns null when the power is unchanged.
            List<string> changeList = null;
            // 上一次的战斗力
            int oldPower = 0;
            // 变化后的战斗力
            int newPower = 0;

            switch (type)
            {
                // 自身属性变化
                case PowerChangeTriggerEnum.Attri:
                    // The old attributes are read before UpdateFinalAttribute, so the difference
                    // can be listed; swapping these steps would compare the new stats with
                    // themselves.
                    var lastValue = User.Me.CurHero.FinalAttribute;
                    User.Me.CurHero.UpdateFinalAttribute();
                    var curValue = User.Me.CurHero.FinalAttribute;
                    changeList = GetChangeDetail(lastValue, curValue);

                    PowerFromAttri = EquipManager.Instance.GetPoint(User.Me.CurHero.FinalAttribute);
                    break;
                // 获得/放下/升级技能
                case PowerChangeTriggerEnum.Skill:
                    // The old value is read before the setter overwrites it; Skill and Genius only
                    // change their own part, so no attribute lines are produced.
                    oldPower = PowerFromSkill;
                    PowerFromSkill = SkillManager.Instance.GetAllSkillFightPower();
                    newPower = PowerFromSkill;
                    changeList = GetPointChange(oldPower, newPower);
                    break;
                // 获得/放下/升级天赋(包括升级天赋石)
                case PowerChangeTriggerEnum.Genius:
                    oldPower = PowerFromGenius;
                    PowerFromGenius = GeniusManager.Instance.GetCurrentGeniusFightPower();
                    newPower = PowerFromGenius;
                    changeList = GetPointChange(oldPower, newPower);
                    break;
                // 获得/放下/升级宠物
                case PowerChangeTriggerEnum.Pet:
                    // Pets change both the hero's final attributes and their own power, so both
                    // PowerFromAttri and PowerFromPet are refreshed and reported together.
                    var petLastValue = User.Me.CurHero.FinalAttribute;
                    User.Me.CurHero.UpdateFinalAttribute();
                    var petCurValue = User.Me.CurHero.FinalAttribute;
                    PowerFromAttri = EquipManager.Instance.GetPoint(User.Me.CurHero.FinalAttribute);

                    oldPower = PowerFromPet;
                    PowerFromPet = PetManager.Instance.GetAllPetsFightPower();
                    newPower = PowerFromPet;

                    changeList = GetPetChangeDetail(petLastValue, petCurValue, oldPower, newPower);

                    break;
                // 获得/放下/升级宝石
                case PowerChangeTriggerEnum.Jewel:
                    // Jewels are handled like pets: the attribute part and the jewel part are both
                    // refreshed, and the reported delta covers their combined change.
                    oldPower = PowerFromJewel;
                    var jewelLastValue = User.Me.CurHero.FinalAttribute;
                    User.Me.CurHero.UpdateFinalAttribute();
                    var jewelCurValue = User.Me.CurHero.FinalAttribute;
                    PowerFromAttri = EquipManager.Instance.GetPoint(User.Me.CurHero.FinalAttribute);

                    PowerFromJewel = JewelManager.Instance.GetFightPower();
                    newPower = PowerFromJewel;

                    changeList = GetPetChangeDetail(jewelLastValue, jewelCurValue, oldPower, newPower);
                    break;
                default:
                    break;
            }

            // The total is always rebuilt from all five stored parts, including those this call
            // did not touch.
            User.Me.CurHero.TotalPower = PowerFromAttri + PowerFromSkill + PowerFromGenius + PowerFromPet + PowerFromJewel;
            // MaxFight works as a high-water mark: it is raised here but never lowered.
            if (User.Me.CurHero.TotalPower > Singleton<GameStatisticsData>.Instance.MaxFight) Singleton<GameStatisticsData>.Instance.MaxFight = User.Me.CurHero.TotalPower;

            // 发生改变的战斗力明细
            if (changeList != null)
            {
                // An empty list from the detail builders is not null, so it is still cast.
                MessageManager.Instance.CastEvent("Data", null, changeList, "TotalPowerChange");
            }
        }

        /// <summary>
        /// 获得属性和战斗力的明细
        /// </summary>
        /// <returns>The change detail.</returns>
        /// <param name="lastValue">Last value.</param>
        /// <param name="curValue">Current value.</param>
        List<string> GetChangeDetail(SLAttribute lastValue, SLAttribute curValue)
        {
            // Both snapshots are reduced to their non-empty attributes, then compared per
            // attribute, with drops as negative values and gains as positive ones.
            var lastAttri = lastValue.GetNonEmptyAttriList();
            var curAttri = curValue.GetNonEmptyAttriList();
            var changedList = GetChangedAttriList(lastAttri, curAttri);

            int lastPower = EquipManager.Instance.GetPoint(lastValue);
            int curPower = EquipManager.Instance.GetPoint(curValue);

            // GetPoint returns int, so this means the power is unchanged; the list then stays
            // empty even if individual attributes moved.
            if (Math.Abs(curPower - lastPower) < 1) return new List<string>();

            List<string> strList = new List<string>();

            // 战斗力
            if (curPower - lastPower >= 1)
            {
                // The first line is always the power delta. For example, 100 to 112 gives a green
                // "+12", and 112 to 100 gives a red "-12" in the branch below.
                var str = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_50"), ":  [00FF00FF]+", (curPower - lastPower).ToString("0"));
                strList.Add(str);
            }
            else
            {
                var str = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_50"), ":  [FF0000FF]-", (lastPower - curPower).ToString("0"));
                strList.Add(str);
            }

            // 按照一定的顺序,先生命值、物理属性再魔法属性
            for (int i = 0; i < SLAttriOrder.Length; i++)
            {
                // Lines follow SLAttriOrder, not dictionary order; a changed attribute missing
                // from that array is never shown.
                var type = SLAttriOrder[i];
                if (changedList.ContainsKey(type))
                {
                    var value = changedList[type];
                    if (value > 0)
                    {
                        var str = MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(type), ":  [00FF00FF]+", value.ToString("0"));
                        strList.Add(str);
                    }
                    else
                    {
                        // No "-" is written here because a negative value already carries its sign
                        // from ToString("0").
                        var str = MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(type), ":  [FF0000FF]", value.ToString("0"));
                        strList.Add(str);
                    }
                }
            }

            return strList;
        }
        /// <summary>
        /// 仅获取战斗力差值的明细
        /// </summary>
        /// <returns>The point change.</returns>
        /// <param name="oldPower">Old power.</param>
        /// <param name="newPower">New power.</param>
        List<string> GetPointChange(int oldPower, int newPower)
        {
            List<string> dataList = new List<string>();
            // With int inputs, a difference of at least 1 means any increase.
            if (newPower - oldPower >= 1)
            {
                var str = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_50"), ":  [00FF00FF]+", (newPower - oldPower).ToString("0"));
                dataList.Add(str);
            }
            else if (newPower - oldPower == 0)
            {
                // Returning null, rather than an empty list, is what stops TriggerRefreshPower
                // from casting an event.
                return null;
            }
            else
            {
                var str = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_50"), ":  [FF0000FF]-", (oldPower - newPower).ToString("0"));
                dataList.Add(str);
            }

            return dataList;
        }
        /// <summary>
        /// 获取属性和附加战斗力变化的明细
        /// </summary>
        /// <returns>The change detail.</returns>
        /// <param name="oldPower">Old power.</param>
        /// <param name="newPower">New power.</param>
        List<string> GetPetChangeDetail(SLAttribute lastValue, SLAttribute curValue, int oldPower, int newPower)
        {
            var lastAttri = lastValue.GetNonEmptyAttriList();
            var curAttri = curValue.GetNonEmptyAttriList();
            var changedList = GetChangedAttriList(lastAttri, curAttri);

            // The compared power is attribute points plus the given part. For example, points 200
            // to 210 with a pet part of 50 to 45 gives 250 to 255, shown as "+5".
            int lastPower = EquipManager.Instance.GetPoint(lastValue) + oldPower;
            int curPower = EquipManager.Instance.GetPoint(curValue) + newPower;

            // The two parts can cancel out, and then no line is produced, even for changed
            // attributes.
            if (Math.Abs(curPower - lastPower) < 1) return new List<string>();

            List<string> strList = new List<string>();

            // 战斗力
            if (curPower - lastPower >= 1)
            {
                var str = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_50"), ":  [00FF00FF]+", (curPower - lastPower).ToString("0"));
                strList.Add(str);
            }
            else
            {
                var str = MMUIHelper.BuildString(LocalizationHelper.FormatString("LOCAL_CS_TEXT_OLD_50"), ":  [FF0000FF]-", (lastPower - curPower).ToString("0"));
                strList.Add(str);
            }

            // 按照一定的顺序,先生命值、物理属性再魔法属性
            for (int i = 0; i < SLAttriOrder.Length; i++)
            {
                var type = SLAttriOrder[i];
                if (changedList.ContainsKey(type))
                {
                    var value = changedList[type];
                    if (value > 0)
                    {
                        var str = MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(type), ":  [00FF00FF]+", value.ToString("0"));
                        strList.Add(str);
                    }
                    else
                    {
                        var str = MMUIHelper.BuildString(AttributeUIUtil.GetSLAttriString(type), ":  [FF0000FF]", value.ToString("0"));
                        strList.Add(str);
                    }
                }
            }

            return strList;
        }

        #region 调用的方法(都在内部,)
        /// <summary>
        /// 获取下降的属性
        /// </summary>
        /// <returns>The lowered attri list.</returns>
        /// <param name="last">Last.</param>
        /// <param name="cur">Current.</param>
        Dictionary<SLAttri, float> GetLoweredAttriList(Dictionary<SLAttri, float> last, Dictionary<SLAttri, float> cur)
        {
            Dictionary<SLAttri, float> ChangedDictionary = new Dictionary<SLAttri, float>();

            // Only keys from the old snapshot are visited, so attributes that appear only in the
            // new snapshot are left to GetRisedAttriList.
            foreach (var i in last)
            {
                SLAttri type = i.Key;
                float value = i.Value;

                // 如果新的属性中没有这一项属性,变化就是0-原先的数值
                if (!cur.ContainsKey(type)) ChangedDictionary.Add(type, -value);
                // 属性减弱但是只取小数点前的数值,因为属性数值不会小于1
                if (cur.ContainsKey(type) && (cur[type] < value) && (value - cur[type] >= 1)) ChangedDictionary.Add(type, cur[type] - value);
            }

            return ChangedDictionary;
        }
        /// <summary>
        /// 得到增幅属性
        /// </summary>
        /// <returns>The rised attri list.</returns>
        /// <param name="last">Last.</param>
        /// <param name="cur">Current.</param>
        Dictionary<SLAttri, float> GetRisedAttriList(Dictionary<SLAttri, float> last, Dictionary<SLAttri, float> cur)
        {
            Dictionary<SLAttri, float> ChangedDictionary = new Dictionary<SLAttri, float>();

            foreach (var i in cur)
            {
                SLAttri type = i.Key;
                float value = i.Value;

                // A newly present attribute counts in full, and existing ones count only if they
                // rose by at least 1.
                if (!last.ContainsKey(type)) ChangedDictionary.Add(type, value);
                if (last.ContainsKey(type) && (value - last[type] >= 1)) ChangedDictionary.Add(type, value - last[type]);
            }

            return ChangedDictionary;
        }
        /// <summary>
        /// 获取改变的属性
        /// </summary>
        /// <returns>The changed attri list.</returns>
        /// <param name="last">Last.</param>
        /// <param name="cur">Current.</param>
        Dictionary<SLAttri, float> GetChangedAttriList(Dictionary<SLAttri, float> last, Dictionary<SLAttri, float> cur)
        {
            // 减弱的
            var loweredDictionary = GetLoweredAttriList(last, cur);
            // 增幅的
            var risedDictionary = GetRisedAttriList(last, cur);

            // The two dictionaries never share a key: a key can't both be missing from cur and be
            // newly present there, nor both fall and rise, so Add cannot throw on a duplicate.
            foreach (var item in risedDictionary)
            {
                loweredDictionary.Add(item.Key, item.Value);
            }

            return loweredDictionary;
        }
        #endregion

        #region 设置和得到战斗力方法
        //=======================================================
        // 获取各个系统战斗力
        //=======================================================
        /// <summary>
        /// 硬性属性
        /// </summary>
        /// <value>The power hard TT.</value>
        public ObscuredInt PowerFromAttri
        {
            get
            {
                return powerFromAttri;
            }
            set
            {
                powerFromAttri = value;
            }
        }

        /// <summary>
        /// 技能
        /// </summary>
        /// <value>The power from skill.</value>
        public ObscuredInt PowerFromSkill
        {
            get
            {
                return powerFromSkill;
            }
            set
            {
                powerFromSkill = value;
            }
        }

        /// <summary>
        /// 天赋
        /// </summary>
        /// <value>The power from genius.</value>
        public ObscuredInt PowerFromGenius
        {
            get
            {
                return powerFromGenius;
            }
            set
            {
                powerFromGenius = value;
            }
        }

        /// <summary>
        /// 宠物
        /// </summary>
        /// <value>The power from pet.</value>
        public ObscuredInt PowerFromPet
        {
            get
            {
                return powerFromPet;
            }
            set
            {
                powerFromPet = value;
            }
        }
        /// <summary>
        /// 珠宝
        /// </summary>
        /// <value>The power from jewel.</value>
        public ObscuredInt PowerFromJewel
        {
            get
            {
                return powerFromJewel;
            }
            set
            {
                powerFromJewel = value;
            }
        }
        #endregion
        #region ENCRYPT
        /// <summary>
        /// 硬性属性
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ObscuredInt powerFromAttri;
        /// <summary>
        /// 技能
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ObscuredInt powerFromSkill;
        /// <summary>
        /// 天赋
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ObscuredInt powerFromGenius;
        /// <summary>
        /// 宠物对战力的影响
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ObscuredInt powerFromPet;
        /// <summary>
        /// 珠宝对战力的影响
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private ObscuredInt powerFromJewel;

        /// <summary>
        /// These twelve attributes give the display order of the detail lines; no other attribute
        /// is ever listed.
        /// </summary>
        private SLAttri[] SLAttriOrder = { SLAttri.HP, SLAttri.Hit, SLAttri.Dodge, SLAttri.AttackSpeed, SLAttri.Critical, SLAttri.Tenacity, SLAttri.PhyAttack, SLAttri.Armour, SLAttri.Arp, SLAttri.MagAttack, SLAttri.MagicRes, SLAttri.Mgp };

        #endregion
    }
}
