using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a totem: the combat attribute (an SLAttri name) its pets strengthen and how many pet slots it has.
    /// </summary>
    [Serializable]
    public class TotemData
    {
        public int Id;
        public string NameTag;
        public string AttriType;
        public int SlotNum;
    }
}
