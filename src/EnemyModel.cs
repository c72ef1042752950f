/*
 * Holds an enemy's combat stats and state. The type-and-level constructor looks up base hit
 * points, speed, weapon values and reward per type, scales hit points and reward by level, sets a
 * fire rate, places the enemy and sends it toward the base. TakeDamage only lowers hit points and
 * reports defeat, and switching Status to Dying is left to Destroy.
 */
using System;

using UnityEngine;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class EnemyModel : LocatableObjectModel
    {
        public Guid Id;

        public bool IsActive => Status != EnemyStatuses.Dying || Status != default(EnemyStatuses);

        public int MaxHP;
        public float CurrHP;

        public float MoveSpeed;

        public int WeaponDamage;
        public float WeaponRange;

        public int CreditReward;

        public EnemyStatuses Status;
        public EnemyTypes Type;

        public float FireRate;

        /// <summary>
        /// Marks the enemy as dying; nothing is removed here.
        /// </summary>
        public void Destroy()
        {
            Status = EnemyStatuses.Dying;
        }

        /// <summary>
        /// Leaves every field at its default, including an empty Id and the default Status.
        /// </summary>
        public EnemyModel() { }

        /// <summary>
        /// Only MaxHP and CreditReward scale with level; e.g. a Soldier at level 3 gets 30 HP, 15
        /// credits, damage 10, range 0.5 and speed 0.5.
        /// </summary>
        public EnemyModel(EnemyTypes type, Vector3 pos, int level)
        {
            Type = type;

            MaxHP = GetMaxHP(type) * level;
            CurrHP = MaxHP;
            
            MoveSpeed = GetMoveSpeed(type);
            
            WeaponDamage = GetWeaponDamage(type);
            WeaponRange = GetWeaponRange(type);
            
            CreditReward = GetCreditReward(type) * level;
            
            Id = Guid.NewGuid();

            // Any type not listed here keeps FireRate at 0.
            switch (type)
            {
                case EnemyTypes.Boss:
                    FireRate = 0.25f;
                    break;
                case EnemyTypes.Carrier:
                    FireRate = 1.5f;
                    break;
                case EnemyTypes.Minion:
                    FireRate = 1f;
                    break;
                case EnemyTypes.Soldier:
                    FireRate = 0.75f;
                    break;
                case EnemyTypes.Spy:
                    FireRate = 0.5f;
                    break;
                case EnemyTypes.Tank:
                    FireRate = 3f;
                    break;
            }

            SetLocation(pos);

            Status = EnemyStatuses.HeadingTowardsBase;
        }

        /// <summary>
        /// Minion has no case in this or the following lookups, so it takes each default: 1 credit,
        /// 1 HP, speed 1, damage 1 and range 0.5.
        /// </summary>
        private int GetCreditReward(EnemyTypes type)
        {
            switch (type)
            {
                case EnemyTypes.Boss:
                    return 100;
                case EnemyTypes.Carrier:
                    return 15;
                case EnemyTypes.Soldier:
                    return 5;
                case EnemyTypes.Spy:
                    return 3;
                case EnemyTypes.Tank:
                    return 10;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Base hit points before the level multiplier; e.g. a Tank at level 2 starts with 50.
        /// </summary>
        private int GetMaxHP(EnemyTypes type)
        {
            switch (type)
            {
                case EnemyTypes.Boss:
                    return 1000;
                case EnemyTypes.Carrier:
                    return 25;
                case EnemyTypes.Soldier:
                    return 10;
                case EnemyTypes.Spy:
                    return 3;
                case EnemyTypes.Tank:
                    return 25;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Speed does not depend on level; the Spy is fastest at 2.
        /// </summary>
        private float GetMoveSpeed(EnemyTypes type)
        {
            switch (type)
            {
                case EnemyTypes.Boss:
                    return 0.25f;
                case EnemyTypes.Carrier:
                    return 0.3f;
                case EnemyTypes.Soldier:
                    return 0.5f;
                case EnemyTypes.Spy:
                    return 2f;
                case EnemyTypes.Tank:
                    return 0.3f;
                default:
                    return 1f;
            }
        }

        /// <summary>
        /// Damage per hit stays the same at every level.
        /// </summary>
        private int GetWeaponDamage(EnemyTypes type)
        {
            switch (type)
            {
                case EnemyTypes.Boss:
                    return 50;
                case EnemyTypes.Carrier:
                    return 6;
                case EnemyTypes.Soldier:
                    return 10;
                case EnemyTypes.Spy:
                    return 3;
                case EnemyTypes.Tank:
                    return 25;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Range is not scaled by level either.
        /// </summary>
        private float GetWeaponRange(EnemyTypes type)
        {
            switch (type)
            {
                case EnemyTypes.Boss:
                    return 1f;
                case EnemyTypes.Carrier:
                    return 0.3f;
                case EnemyTypes.Soldier:
                    return 0.5f;
                case EnemyTypes.Spy:
                    return 0.25f;
                case EnemyTypes.Tank:
                    return 0.5f;
                default:
                    return 0.5f;
            }
        }

        /// <summary>
        /// Subtracts the damage and returns true once CurrHP falls below 1, so 0.5 left counts as
        /// defeated. Status is unchanged, so callers call Destroy when this returns true.
        /// </summary>
        public bool TakeDamage(int amount)
        {
            CurrHP -= amount;

            if (CurrHP < 1)
                return true;

            return false;
        }
    }
}
