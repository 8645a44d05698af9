namespace IxdeZo.Data
{
    /// <summary>
    /// The drop groups of random boxes: the same grouped drop table (JewelBoxDropData) that
    /// JewelDropManager draws from, so a draw is JewelDropManager's.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class EDDropManager : Singleton<EDDropManager>
    {
        /// <summary>
        /// One reward drawn by weight from the drop group.
        /// </summary>
        public CommonRewardData GetRandomDropInGroup(int groupId)
        {
            return Singleton<JewelDropManager>.Instance.GetRandomDropInGroup(groupId);
        }
    }
}
