// A fighting role on the stage (hero, monster, boss, opponent): its HP, attack, skills, pets and name plate.
using System.Collections.Generic;
using IxdeZo.Data;
using IxdeZo.Skill;
using UnityEngine;

namespace IxdeZo.Role
{
    public class RoleCpt : MonoBehaviour
    {
        public Dictionary<int, PetCpt> Pets = new Dictionary<int, PetCpt>();
        public string OwnerName;
        public float CurHP;
        /// <summary>
        /// Buff factors on the role's data (PVP extra HP, encouragements).
        /// </summary>
        public float HPMultiplier = 1f;
        public float AttackMultiplier = 1f;
        public bool IsAttackOn = true;

        private bool hpSet;

        public IRoleBehaviorData RoleBehaviorData { get; private set; }

        /// <summary>
        /// The data the role was made from, when it is a hero's or monster's (not a ghost's).
        /// </summary>
        public RoleData RoleData { get { return RoleBehaviorData as RoleData; } }

        public float MaxHP { get { return RoleBehaviorData.MaxHP * HPMultiplier; } }

        public float AttackPower { get { return RoleBehaviorData.Attack * AttackMultiplier; } }

        public bool IsDead { get { return hpSet && CurHP <= 0f; } }

        public virtual void Init(IRoleBehaviorData data)
        {
            RoleBehaviorData = data;
            gameObject.name = data.RoleName;
            transform.localScale = Vector3.one * data.ScaleValue;
        }

        protected virtual void Start()
        {
            // Read here rather than in Init: the stage sets a boss's HP share right after it is
            // created.
            if (!hpSet)
            {
                RestoreHP(RoleData != null ? RoleData.CurHPRatio : 1f);
            }
        }

        protected virtual void Update()
        {
            if (RoleBehaviorData == null)
            {
                return;
            }
            foreach (RoleSkillData skill in RoleBehaviorData.Skills)
            {
                skill.Tick(Time.deltaTime);
            }
        }

        public void RestoreHP(float ratio)
        {
            CurHP = MaxHP * ratio;
            hpSet = true;
        }

        /// <summary>
        /// Hits the target; a hero's hit is reported for the damage totals.
        /// </summary>
        public void DealDamage(RoleCpt target, float damage)
        {
            if (!IsAttackOn || target == null || target.IsDead)
            {
                return;
            }
            target.TakeDamage(damage, this);
            // Only the heroes' hits are counted (damage totals of PVP and boss fights).
            if (this is Hero)
            {
                Singleton<MessageManager>.Instance.CastEvent("Stage", null, new cilex.CombatLog(this, target, damage), "NewCombatLog");
            }
        }

        public virtual void TakeDamage(float damage, RoleCpt source)
        {
            if (IsDead)
            {
                return;
            }
            // Hit before its first frame (a skill as it appears): its HP is read now, as Start would.
            if (!hpSet)
            {
                RestoreHP(RoleData != null ? RoleData.CurHPRatio : 1f);
            }
            CurHP -= damage;
            if (CurHP <= 0f)
            {
                CurHP = 0f;
                OnDead(source);
            }
        }

        protected virtual void OnDead(RoleCpt killer)
        {
        }

        /// <summary>
        /// Uses the skill on the nearest enemy when it is off cooldown.
        /// </summary>
        public void TriggerSkill(RoleSkillData skill)
        {
            if (skill == null || !skill.IsReady || IsDead)
            {
                return;
            }
            skill.StartCD();
            RoleCpt target = FindTarget();
            if (target != null)
            {
                DealDamage(target, AttackPower * (1f + skill.SkillBaseData.SkillValue) + skill.SkillBaseData.SkillFixDamage);
            }
        }

        /// <summary>
        /// The nearest living role of the other side.
        /// </summary>
        public virtual RoleCpt FindTarget()
        {
            return null;
        }

        public void AttackOff()
        {
            IsAttackOn = false;
        }

        public void AttackOn()
        {
            IsAttackOn = true;
        }

        public void StartAI()
        {
            AI.AICpt ai = GetComponent<AI.AICpt>();
            if (ai != null)
            {
                ai.enabled = true;
            }
        }

        public void StopAI()
        {
            AI.AICpt ai = GetComponent<AI.AICpt>();
            if (ai != null)
            {
                ai.enabled = false;
            }
        }

        /// <summary>
        /// Shows the owner's name over the role (a ghost, an opponent or a team mate).
        /// </summary>
        public void UpdateOwerName()
        {
            gameObject.name = string.IsNullOrEmpty(OwnerName) ? RoleBehaviorData.RoleName : OwnerName;
        }

        /// <summary>
        /// Creates the pets the role's data carries, following the role.
        /// </summary>
        public void InitializePets()
        {
            RemovePets();
            if (RoleData == null)
            {
                return;
            }
            int slot = 1;
            foreach (DataInterface.IPetData pet in RoleData.Data.MyPetList)
            {
                GameObject petObject = MonoSingleton<RoleLib>.Instance.CreateModel(pet.PetModelName);
                petObject.transform.position = transform.position;
                PetCpt petCpt = petObject.AddComponent<PetCpt>();
                petCpt.Init(pet, this);
                Pets[slot] = petCpt;
                slot++;
            }
        }

        public void RemovePets()
        {
            foreach (PetCpt pet in Pets.Values)
            {
                if (pet != null)
                {
                    Destroy(pet.gameObject);
                }
            }
            Pets.Clear();
        }

        /// <summary>
        /// Takes the role (and its pets) off the stage.
        /// </summary>
        public virtual void Recycle()
        {
            RemovePets();
            IxdeZo.Utils.Singleton<RoleManager>.Instance.RemoveRole(this);
            gameObject.SetActive(false);
            Destroy(gameObject);
        }
    }
}
