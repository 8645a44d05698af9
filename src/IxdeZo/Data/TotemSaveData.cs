using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// A totem's level and the pets in its slots (pet id per slot, 0 = empty).
    /// </summary>
    [Serializable]
    public class TotemSaveData
    {
        public int Id;
        public int Level;
        public List<int> PetIdList = new List<int>();
    }
}
