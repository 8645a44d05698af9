// The game's feature modules that unlock by stage (ModuleUnlockData rows name them).
namespace FensaVel.Guider
{
    public enum ModuleEnum
    {
        Attribute,
        Skill,
        Genius,
        Refine,
        Artifact,
        PVP,
        Team,
        Guild,
        PetCommon,
        FastFight,
        Adventure,
        WorldBoss,
    }
}
