using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// A current or finished guild task.
    /// </summary>
    [Serializable]
    public class GuildTaskSaveData
    {
        public int ID;
    }
}
