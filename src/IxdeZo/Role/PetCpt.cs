// A pet following its master on the stage and hitting the master's target now and then.
using IxdeZo.DataInterface;
using UnityEngine;

namespace IxdeZo.Role
{
    /// <summary>
    /// Keeps a pet near its master and hits now and then for the master. Init stores the master in
    /// TargetRoleCpt. Each frame, Update moves the pet toward the master's position plus an offset.
    /// Once the skill interval has run out, it asks the master's FindTarget for a target.
    /// </summary>
    public class PetCpt : MonoBehaviour
    {
        public IPetData PetData;
        public RoleCpt TargetRoleCpt;
        /// <summary>
        /// Where the pet keeps itself relative to its master.
        /// </summary>
        public Vector3 OffsetToMaster;

        private float skillTimer;

        public void Init(IPetData pet, RoleCpt master)
        {
            PetData = pet;
            TargetRoleCpt = master;
            // x is random in [-1, 1] and z is fixed at -1, giving an offset such as (0.4, 0, -1).
            OffsetToMaster = new Vector3(Random.Range(-1f, 1f), 0f, -1f);
            transform.localScale = Vector3.one * pet.ScaleValue;
        }

        private void Update()
        {
            if (TargetRoleCpt == null)
            {
                return;
            }
            Vector3 goal = TargetRoleCpt.transform.position + OffsetToMaster;
            transform.position = Vector3.MoveTowards(transform.position, goal, PetData.MoveSpeed * Time.deltaTime);

            skillTimer += Time.deltaTime;
            if (PetData.SkillInterval > 0f && skillTimer >= PetData.SkillInterval)
            {
                // The timer resets even when no target is found, so the next try waits a full
                // interval. A SkillInterval of 0 or less never fires.
                skillTimer = 0f;
                RoleCpt target = TargetRoleCpt.FindTarget();
                if (target != null && PetData.MySkillList.Count > 0)
                {
                    // The hit goes through the master's DealDamage, so it is dropped while the
                    // master's attack is off. It is flat SkillValue + SkillFixDamage, for example
                    // 5 + 20 = 25, and is not scaled by attack power.
                    TargetRoleCpt.DealDamage(target, PetData.MySkillList[0].SkillValue + PetData.MySkillList[0].SkillFixDamage);
                }
            }
        }
    }
}
