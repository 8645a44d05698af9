// The player met in an invasion (the one invaded, or the invader), built from the server's data like any opponent.
namespace IxdeZo.Data
{
    public class InvadeHeroInfo : PvpHeroInfo
    {
        public InvadeHeroInfo(HeroInfo hero)
            : base(hero)
        {
        }
    }
}
