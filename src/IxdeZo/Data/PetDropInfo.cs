/*
 * Turns table rows into drop data. PetDropInfo resolves a row's Type string into a reward, and
 * PetDropEventInfo parses a stage's drop string into weighted group ids. PetDropManager uses an
 * event to pick a group, then picks a PetDropInfo within it.
 */
using System;
using System.Collections.Generic;
namespace IxdeZo.Data
{
    public class PetDropInfo
    {
        public PetDropInfo(PetDrawingRewardPoolData data)
        {
            // Enum.Parse is case-sensitive and throws ArgumentException when Type names no
            // CommonRewardType member.
            TheReward = RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.Type), data.RealId, data.Num);
            GroupId = data.GroupId;
            // Weight is filled from ChanceInGroup. The row's own Weight field goes to
            // DrawingWeight.
            Weight = data.ChanceInGroup;
            DrawingWeight = data.Weight;
        }

        public CommonRewardData TheReward
        {
            get;
            private set;
        }

        public int GroupId;
        public int Weight;
        public int DrawingWeight;
    }

    /// <summary>
    /// 随机事件，每个关卡PetDatas的解析略有不同
    /// </summary>
    public class PetDropEventInfo
    {
        public PetDropEventInfo(PetRandomEventData data)
        {
            SSId = data.SSId;
            DropDic.Clear();

            // Each entry is groupId#weight. For example, "10#20,11#40" gives two entries: {Id 10,
            // Weight 20} and {Id 11, Weight 40}.
            string[] petDatas = data.PDropData.Split(',');
            for (int i = 0; i < petDatas.Length; i++)
            {
                int key = int.Parse(petDatas[i].Split('#')[0]);
                int value = int.Parse(petDatas[i].Split('#')[1]);
                RandomObject randomObject = new RandomObject();
                randomObject.Id = key;
                randomObject.Weight = value;
                DropDic.Add(randomObject);
            }
        }

        public int SSId;

        public List<RandomObject> DropDic = new List<RandomObject>();

        public int GetGroupID()
        {
            if (DropDic == null || DropDic.Count == 0)
            {
                // -1 means there are no entries. GetRandomDrop logs and returns null for it.
                return -1;
            }
            return RandomHelper.GetRandomList(DropDic, 1)[0].Id;
        }
    }
}
