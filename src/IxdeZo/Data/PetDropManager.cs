/*
 * Loads pet drop rows and per-stage random events, then answers random drop requests in two steps.
 * The stage's event picks a group id, and a weighted pick inside that group returns one
 * PetDropInfo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using XLua;
namespace IxdeZo.Data
{
    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class PetDropManager : Singleton<PetDropManager>
    {
        public List<PetDropInfo> TheDropList = new List<PetDropInfo>();
        public List<PetDropEventInfo> AllDropEvent = new List<PetDropEventInfo>();

        [SingletonDataAttribute("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData"
            , "IxdeZo.Data.FashionManager.InitLocalData"})]
        public override void InitLocalData()
        {
            // Clearing first lets init run again without duplicating entries.
            TheDropList.Clear();
            AllDropEvent.Clear();
            MonoSingleton<LocalData>.Instance.PetDrawingDataList.ForEach(t =>
            {
                TheDropList.Add(new PetDropInfo(t));
            });

            MonoSingleton<LocalData>.Instance.PetRandomEventDataList.ForEach(t =>
            {
                AllDropEvent.Add(new PetDropEventInfo(t));
            });
        }

        /// <summary>
        /// 随机掉落宠物时使用
        /// </summary>
        /// <param name="ssId">使用哪个关卡随机表</param>
        /// <returns></returns>
        public PetDropInfo GetRandomDrop(int ssId)
        {
            // Find returns null for an unknown ssId, which is treated as -1 so it reaches the -1
            // branch.
            var groupId = AllDropEvent.Find(t => t.SSId == ssId)?.GetGroupID() ?? -1;
            // An unknown stage and an event with no entries both end here, returning null after
            // logging.
            if (groupId == -1)
            {
                Debug.LogError("没有指定的随机列表: 关卡" + ssId);
                return null;
            }
            return GetRandomDropInGroup(groupId);
        }

        private PetDropInfo GetRandomDropInGroup(int groupId)
        {
            var thelist = TheDropList.FindAll(dropData => dropData.GroupId == groupId);
            List<RandomObject> randomlist = new List<RandomObject>();
            foreach (var item in thelist)
            {
                var temp = new RandomObject();
                // Each candidate's Id is its index in thelist, so the picked Id maps straight
                // back. For example, weights 10 and 30 become Ids 0 and 1, and a pick of Id 1
                // returns thelist[1].
                temp.Id = thelist.IndexOf(item);
                temp.Weight = item.Weight;
                randomlist.Add(temp);
            }
            // A group with no rows yields an empty list, so each group id an event can roll needs
            // at least one row in TheDropList.
            var dropItem = thelist[RandomHelper.GetRandomList<RandomObject>(randomlist, 1)[0].Id];

            return dropItem;
        }
    }

}
