// An enemy on the stage: a monster, a boss, or another player's hero fought as an opponent.
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.Role
{
    public class Monster : RoleCpt
    {
        public bool IsBoss;

        public override RoleCpt FindTarget()
        {
            return IxdeZo.Utils.Singleton<RoleManager>.Instance.NearestHero(transform.position);
        }

        public void LookAtHero()
        {
            Hero hero = IxdeZo.Utils.Singleton<RoleManager>.Instance.MainHero();
            if (hero != null)
            {
                transform.LookAt(hero.transform);
            }
        }

        protected override void OnDead(RoleCpt killer)
        {
            try
            {
                IxdeZo.Utils.Singleton<RoleManager>.Instance.OnMonsterDead(this);
            }
            finally
            {
                Recycle();
            }
        }
    }
}
