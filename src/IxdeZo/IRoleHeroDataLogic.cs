using System.Collections.Generic;
using IxdeZo.DataInterface;

namespace IxdeZo
{
    /// <summary>
    /// Supplies the heroes of a fight: the player's hero and its team mate.
    /// </summary>
    public interface IRoleHeroDataLogic
    {
        IRoleData GetHeroIRoleData();
        List<IRoleData> GetFriendIRoleData();
    }
}
