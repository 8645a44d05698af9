// A hero on the stage: the player's own (the main hero), a team mate or a wandering ghost.
using System.Collections.Generic;
using IxdeZo.Data;
using UnityEngine;

namespace IxdeZo.Role
{
    public class Hero : RoleCpt
    {
        public bool IsMainHero;
        public bool IsFriendHero;
        public bool IsGhostHero;
        public bool m_LifeBarOn = true;

        /// <summary>
        /// The hero the others follow; only one hero leads at a time.
        /// </summary>
        public bool IsLeader { get; private set; }

        public void SetMainHero()
        {
            foreach (Hero hero in IxdeZo.Utils.Singleton<RoleManager>.Instance.AllHero())
            {
                hero.IsLeader = false;
            }
            IsLeader = true;
        }

        public void SetFollowHero()
        {
            IsLeader = false;
        }

        public override RoleCpt FindTarget()
        {
            return IxdeZo.Utils.Singleton<RoleManager>.Instance.NearestMonster(transform.position);
        }

        /// <summary>
        /// Rebuilds the pets after the player's pet slots changed.
        /// </summary>
        public void UpdatePets()
        {
            InitializePets();
        }

        public void EndGuildBossFight()
        {
            StopAI();
            Singleton<MessageManager>.Instance.CastEvent("Stage", "GuildBossClear");
            AttackOn();
        }

        public void EndWorldBossFight()
        {
            StopAI();
            Singleton<MessageManager>.Instance.CastEvent("Stage", "WorldBossClear");
            AttackOn();
        }

        protected override void OnDead(RoleCpt killer)
        {
            if (IsMainHero)
            {
                IxdeZo.Utils.Singleton<RoleManager>.Instance.OnMainHeroDead(this);
            }
        }
    }
}
