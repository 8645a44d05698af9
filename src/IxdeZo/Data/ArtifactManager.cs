namespace IxdeZo.Data
{
    /// <summary>
    /// The artifacts of the ArtifactData table, found by the dungeon that unlocks them.
    /// </summary>
    [XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class ArtifactManager : Singleton<ArtifactManager>
    {
        /// <summary>
        /// A new (not yet activated) artifact of the dungeon, or null when it unlocks none.
        /// </summary>
        public ArtifactInfo GetArtifactByDungeonId(int dungeonId)
        {
            ArtifactData data = LocalData.Instance.ArtifactDataList.Find(a => a.DungeonId == dungeonId);
            return data == null ? null : new ArtifactInfo(data);
        }
    }
}
