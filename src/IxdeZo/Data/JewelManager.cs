using CodeStage.AntiCheat.ObscuredTypes;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// 引用类型
    /// 保存部位、镶嵌位置和宝石ID
    /// </summary>
    public class EquipedJewelClass
    {
        public EquipPos Pos; // 部位
        /// <summary>
        /// Same 1-based slot index used as the key in the manager's slot table.
        /// </summary>
        public ObscuredInt PosId; // 镶嵌的位置
        public ObscuredInt JewelId; // 装备宝石的ID

        /// <summary>
        /// A fresh object per socketing, so two identical gems on one part stay as separate
        /// entries.
        /// </summary>
        public EquipedJewelClass(EquipPos pos, int posId, int jewelId)
        {
            Pos = pos;
            PosId = posId;
            JewelId = jewelId;
        }
    }

    public class EquipJewelSaveData
    {
        /// <summary>
        /// Equipment part saved as text, holding an EquipPos name.
        /// </summary>
        public string EquipPos;
        public string JewelIDs;
    }
}
