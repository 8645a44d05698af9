using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// The attribute points the player assigned, and the free points (-1: not recorded).
    /// </summary>
    [Serializable]
    public class UserAttriSaveData
    {
        public float Strength;
        public float Spirit;
        public float Intelligence;
        public float Agility;
        public float Stamina;
        public float Luck;
        public int LeftAttri = -1;
    }
}
