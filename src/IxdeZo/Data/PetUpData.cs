using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a pet cost table (level up, star up, skill up or attribute refine): what the step from CurLevel costs.
    /// </summary>
    [Serializable]
    public class PetUpData
    {
        public int Id;
        public int CurLevel;
        public int NeedNum;
    }
}
