/*
 * The phases of stage play: Normal, Prepair or Prepare states ahead of each kind of fight or
 * secret-area move, and Challenge states while it runs.
 */
namespace IxdeZo.Data
{
    public enum StageState
    {
        /// <summary>
        /// Member 0, the default value of a StageState field.
        /// </summary>
        Normal,
        PrepairForBoss,
        PrepairForDungeonBoss,
        PrepairForPVPBoss,
        PrepairForEnterSecret,
        PrepairForInvade,
        PrepaireForGuildBoss,
        PrepareForGuildBattle,
        PrepareForWorldBoss,
        PrepairForQuitSecret,
        ChallengeBoss,
        ChallengeDungeonBoss,
        ChallengePVPBoss,
        ChanllengeGuildBattleBoss,
        ChallengeSecret,
        ChallengeInvade,
        ChallengeGuildBoss,
        ChanllengeWorldBoss
    }
}
