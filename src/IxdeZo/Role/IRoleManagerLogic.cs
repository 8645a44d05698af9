// Where the stage gets the roles of each kind of fight from (the player's hero, team mate, monsters, bosses, opponents).
using System.Collections.Generic;

namespace IxdeZo.Role
{
    public interface IRoleManagerLogic
    {
        IRoleBehaviorData GiveMeAHero();
        List<IRoleBehaviorData> GiveMeFriendHero();
        List<IRoleBehaviorData> GiveMeSomeMonster();
        List<IRoleBehaviorData> GiveMeCoinMonster();
        List<IRoleBehaviorData> GiveMeExpMonster();
        List<IRoleBehaviorData> GiveMeBoss();
        List<IRoleBehaviorData> GiveMeDungeonBoss();
        List<IRoleBehaviorData> GiveMeGuildBoss();
        List<IRoleBehaviorData> GiveMeWorldBoss();
        List<IRoleBehaviorData> GiveMePVPEnemey();
        List<IRoleBehaviorData> GiveMeGuildBattleEnemy();
        List<IRoleBehaviorData> GiveMeSomeSecretMonster();
        List<IRoleBehaviorData> GiveMeSecretBoss();
    }
}
