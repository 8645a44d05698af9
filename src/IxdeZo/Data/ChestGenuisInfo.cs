using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// A genius chest the hero holds (kept and saved with the genius data).
    /// </summary>
    [Serializable]
    public class ChestGenuisInfo
    {
    }
}
