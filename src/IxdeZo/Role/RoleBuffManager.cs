// Puts buffs on stage roles (the extra HP of opponents in PVP-like fights) and refills a role's HP after a delay.
using System.Collections;
using UnityEngine;

namespace IxdeZo.Role
{
    public class RoleBuffManager : MonoSingleton<RoleBuffManager>
    {
        /// <summary>
        /// PVPExtraHP multiplies the target's maximum HP by value; the other numbers (the buff's
        /// duration and timing) are not used by this buff.
        /// </summary>
        public void AddABuff(RoleCpt target, RoleCpt source, RoleBuffEffect effect, bool isDebuff, float lastTime, float value, float interval, RoleBehaviourFxEnum fx)
        {
            switch (effect)
            {
                case RoleBuffEffect.PVPExtraHP:
                    target.HPMultiplier = value;
                    break;
            }
        }

        public void TriggerRestoreToFull(RoleCpt role, float delay)
        {
            StartCoroutine(RestoreRoutine(role, delay));
        }

        private IEnumerator RestoreRoutine(RoleCpt role, float delay)
        {
            yield return new WaitForSeconds(delay);
            if (role != null && !role.IsDead)
            {
                role.RestoreHP(1f);
            }
        }
    }
}
