using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    /// <summary>
    /// Config row of a team (secret) stage.
    /// </summary>
    [Serializable]
    public class TeamStageData
    {
        public int Id;
    }
}
