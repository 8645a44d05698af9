/*
 * Builds one template HeroInfo per hero type from the hero config rows; the SingletonData
 * attribute ties this initializer to the Init key and names several other managers' InitLocalData
 * methods.
 */
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// One template hero per hero type (from HeroDataList), for showing and copying other players'
    /// heroes.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class HeroManager : Singleton<HeroManager>
    {
        public Dictionary<HeroType, HeroInfo> HeroTypeDic = new Dictionary<HeroType, HeroInfo>();

        [SingletonData("Init", new string[] { "IxdeZo.Data.ItemManager.InitLocalData", "IxdeZo.Data.EquipManager.InitLocalData", "IxdeZo.Data.GeniusManager.InitLocalData", "IxdeZo.Data.JewelManager.InitLocalData", "IxdeZo.Data.PetManager.InitLocalData", "IxdeZo.Data.FashionManager.InitLocalData", "IxdeZo.Data.DungeonManager.InitLocalData" })]
        public override void InitLocalData()
        {
            // Clearing first means calling this again rebuilds the table rather than keeping old
            // entries.
            HeroTypeDic.Clear();
            LocalData.Instance.HeroDataList.ForEach(delegate (HeroData data)
            {
                // An unknown type name throws and stops the loop. If two rows share a type, the
                // later row replaces the earlier one.
                HeroType type = (HeroType)Enum.Parse(typeof(HeroType), data.HeroType);
                HeroTypeDic[type] = new HeroInfo(data);
            });
        }
    }
}
