// The bonus the guild technology gives its members' HP and damage (0.05 = +5%).
namespace IxdeZo.Data
{
    public class GuildTechInfo
    {
        public float HPbonusValue;
        public float DMGbonusValue;
    }
}
