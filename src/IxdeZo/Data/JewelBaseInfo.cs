/*
 * Holds one jewel's data and moves a copy of it into an equipment socket. Values are set through
 * protected setters by subclasses, and several are ObscuredInt or ObscuredFloat, which keep
 * numbers encrypted in memory and convert implicitly to int and float. EquipJewel clones the
 * jewel, then finds or builds the socket map for the position in
 * JewelManager.Instance.EquipJewelDic. If the socket exists, the clone goes into it, the socketed
 * count in EquipedJewelList goes up and an EquipedJewelClass record is added. If the socket does
 * not exist, the clone goes to the bag through GainNewJewel. The nested comparer orders jewels for
 * display.
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class JewelBaseInfo
    {
        private int _Id;
        private int _Level;
        /// <summary>
        /// FinalValue feeds LocalDes and, for common jewels, JewelManager.GetJewelAttribute, which
        /// multiplies it by the socketed count.
        /// </summary>
        private ObscuredFloat _FinalValue;

        private string _Name;
        /// <summary>
        /// Describe is protected rather than private so subclasses can set it; ShowDescribe is its
        /// read-only view.
        /// </summary>
        protected string Describe;

        private JewelEffectType _JewelEffectlType;

        private JewelType _ThisJewelType;

        private ObscuredInt _JewelskillId;
        private ObscuredInt _Price;
        private ObscuredInt _Power;

        /// <summary>
        /// Unlike the other values these tags are public fields; LocalName and LocalDes read them
        /// again on every access.
        /// </summary>
        public string LocalNameTag;
        public string LocalDesTag;
        public int Id
        {
            get
            {
                return _Id;
            }
            protected set
            {
                _Id = value;
            }
        }

        public int Level
        {
            get
            {
                return _Level;
            }
            protected set
            {
                _Level = value;
            }
        }

        public ObscuredFloat FinalValue
        {
            get
            {
                return _FinalValue;
            }
            protected set
            {
                _FinalValue = value;
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            protected set
            {
                _Name = value;
            }
        }

        public string ShowDescribe
        {
            get
            {
                return Describe;
            }
        }
        public JewelEffectType JewelEffectlType
        {
            get
            {
                return _JewelEffectlType;
            }
            protected set
            {
                _JewelEffectlType = value;
            }
        }

        /// <summary>
        /// These getters are virtual so a subclass may override them; JewelManager picks
        /// SuperJewelInfo or CommonJewelInfo by this type when it builds the catalogue.
        /// </summary>
        public virtual JewelType ThisJewelType
        {
            get
            {
                return _ThisJewelType;
            }
            protected set
            {
                _ThisJewelType = value;
            }
        }
        public virtual ObscuredInt JewelskillId
        {
            get
            {
                return _JewelskillId;
            }
            protected set
            {
                _JewelskillId = value;
            }
        }
        public virtual ObscuredInt Price
        {
            get
            {
                return _Price;
            }
            protected set
            {
                _Price = value;
            }
        }
        public virtual ObscuredInt Power
        {
            get
            {
                return _Power;
            }
            protected set
            {
                _Power = value;
            }
        }

        public string LocalName
        {
            get
            {
                return LocalizationHelper.FormatString(LocalNameTag);
            }
        }

        public string LocalDes
        {
            get
            {
                // The description tag is formatted with FinalValue as the argument, so the text
                // follows the current value each time it is read.
                return LocalizationHelper.FormatString(LocalDesTag, FinalValue);
            }
        }
        /// <summary>
        /// Places a copy of this jewel into socket posId of position pos, or into the bag when that
        /// socket does not exist. The bag count of this jewel is left as it is, which SetSaveData
        /// relies on when it restores saved sockets over a restored bag.
        /// </summary>
        public virtual void EquipJewel(EquipPos pos, int posId)
        {
            // MemberwiseClone is a shallow copy: the socket holds its own object, while reference
            // fields such as the strings are shared with the catalogue entry.
            JewelBaseInfo newJewel = this.MemberwiseClone() as JewelBaseInfo;



            // posFlag becomes true only on the paths that store the clone in a socket, and it
            // gates the count and record updates at the end.
            bool posFlag = false;
            //遍历寻找对应槽(查最外层Key)
            if (JewelManager.Instance.EquipJewelDic.ContainsKey(pos))
            {
                //查当前Key对应的值,S1:值为NULL
                if (JewelManager.Instance.EquipJewelDic[pos] == null)
                {
                    // The socket count comes from the piece worn at pos, so EquipedList[pos] must
                    // hold a piece here. Example: JewelNum 3 gives sockets 1, 2 and 3, all empty.
                    int holeNum = User.Me.CurHero.EquipedList[pos].JewelNum;

                    var tempDic = new Dictionary<ObscuredInt, JewelBaseInfo>();
                    for (int i = 1; i <= holeNum; i++)
                    {
                        tempDic.Add(i, null);
                    }

                    //检查Key是否可以使用,找不到PosId可以放，给他宝石，判断可以放宝石
                    if (tempDic.ContainsKey(posId))
                    {
                        tempDic[posId] = newJewel;
                        posFlag = true;
                    }
                    //S2:查不到可以放的位置,返回宝石到包裹
                    else
                    {
                        // Example: JewelNum 2 with posId 3 gives keys 1 and 2 only, so the clone
                        // goes to the bag, yet the new empty map is still stored for the position.
                        JewelManager.Instance.GainNewJewel(newJewel, 1);

                    }
                    JewelManager.Instance.EquipJewelDic[pos] = tempDic;
                }
                //S3:仔细查可不可以放,放之前是否要脱下
                else
                {
                    //内部槽,查有没有这个Key(槽位置是否存在)
                    var innerDic = JewelManager.Instance.EquipJewelDic[pos];
                    if (innerDic.ContainsKey(posId))
                    {
                        if (innerDic[posId] != null)
                        {
                            // An occupied socket is emptied first, which returns the old jewel to
                            // the bag and drops its count and record before the new one takes its
                            // place.
                            JewelManager.Instance.UnEquipJewelHelper(pos, posId);
                        }

                        innerDic[posId] = newJewel;
                        posFlag = true;
                    }
                    //S4:仍然查不到
                    else
                    {
                        // The map is not grown to take posId; the clone goes to the bag instead.
                        JewelManager.Instance.GainNewJewel(newJewel, 1);
                    }
                }
            }
            else
            {

                //S5:查最外层Key不存在,新建
                int holeNum = User.Me.CurHero.EquipedList[pos].JewelNum;
                var tempDic = new Dictionary<ObscuredInt, JewelBaseInfo>();
                for (int i = 1; i <= holeNum; i++)
                {
                    tempDic.Add(i, null);
                }

                if (tempDic.ContainsKey(posId))
                {
                    tempDic[posId] = newJewel;
                    posFlag = true;
                }
                else
                {
                    JewelManager.Instance.GainNewJewel(newJewel, 1);
                }

                JewelManager.Instance.EquipJewelDic.Add(pos, tempDic);
            }

            if (posFlag)
            {
                // The count is kept per jewel id, so two sockets holding the same id give 2;
                // GetFightPower and UnEquipJewelHelper read this count.
                if (JewelManager.Instance.EquipedJewelList.ContainsKey(newJewel.Id))
                {
                    JewelManager.Instance.EquipedJewelList[newJewel.Id]++;
                }
                else
                {
                    JewelManager.Instance.EquipedJewelList.Add(newJewel.Id, 1);
                }
                JewelManager.Instance.EquipedJewelRecords.Add(new EquipedJewelClass(pos, posId, this.Id));
            }

        }
        /// <summary>
        /// Appends a clone to the caller's list without touching JewelManager state or the bag.
        /// </summary>
        public virtual void EquipJewel(List<JewelBaseInfo> theList)
        {
            JewelBaseInfo newJewel = this.MemberwiseClone() as JewelBaseInfo;
            theList.Add(newJewel);
        }

        /// <summary>
        /// 对宝石进行排序用的比较器
        /// </summary>
        public class JewelComparer : IComparer<JewelBaseInfo>
        {
            /// <summary>
            /// Orders by jewel type descending (the sign is flipped), then effect type ascending,
            /// then level descending. Example: with equal type and effect and levels 3 and 5,
            /// -(3.CompareTo(5)) is 1, so the level 5 jewel sorts first.
            /// </summary>
            public int Compare(JewelBaseInfo x, JewelBaseInfo y)
            {
                //类型比较
                int result = -x.ThisJewelType.CompareTo(y.ThisJewelType);
                if (result != 0)
                    return result;
                //品质比较
                result = x.JewelEffectlType.CompareTo(y.JewelEffectlType);
                if (result != 0)
                    return result;
                //等级比较
                return -x.Level.CompareTo(y.Level);
            }
        }
    }
}
