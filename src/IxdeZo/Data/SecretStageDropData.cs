using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a secret stage drop.
    /// </summary>
    [Serializable]
    public class SecretStageDropData
    {
    }
}
