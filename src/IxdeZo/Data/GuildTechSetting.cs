// Config row: the HP and damage bonus the guild technology gives its members at a guild level.
using System;

namespace IxdeZo.Data
{
    [Serializable]
    public class GuildTechSetting
    {
        public int GuildLevel;
        public float HPbonusValue;
        public float DMGbonusValue;
    }
}
