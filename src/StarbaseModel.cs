/*
 * Starbase hit points, repair and unload timing, and the steps that turn the ship's ore into cash.
 * The unload methods act on the running game through GlobalLogic.Instance.Game rather than on
 * fields of this object. ResetUnload spaces successive single-unit unloads by UnloadSpeed.
 */
using System;
using System.Linq;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class StarbaseModel
    {
        public int MaxHP;
        public int HP;
        public int DefenseSlotCount;
        public float PassiveRepairRate;
        public float NextUnload;
        public float UnloadSpeed;

        public static StarbaseModel CreateNew()
        {
            return new StarbaseModel
            {
                MaxHP = 10000,
                HP = 10000,
                DefenseSlotCount = 0,
                PassiveRepairRate = .01f,
                UnloadSpeed = .5f,
                NextUnload = Time.time
            };
        }

        /// <summary>
        /// Each call moves one unit of the first ore entry with Amount above 0 into cash, at
        /// GetOreValue's price; empty cargo does nothing. Three units of an ore worth 20 take three
        /// calls to pay 60.
        /// </summary>
        public void UnloadOre()
        {
            if (GlobalLogic.Instance.Game.Ship.Cargo.Inventory.Any(o => o.Amount > 0))
            {
                var oreToUnload = GlobalLogic.Instance.Game.Ship.Cargo.Inventory.First(o => o.Amount > 0);
                GlobalLogic.Instance.Game.Ship.Cargo.Inventory.First(o => o.OreType == oreToUnload.OreType).Amount--;
                GlobalLogic.Instance.Game.Cash += GlobalLogic.Instance.GetOreValue(oreToUnload.OreType);
            }
        }
        public void ResetUnload(float newTime)
        {
            // With UnloadSpeed at 0.5, a reset at time 10 sets the next unload to 10.5.
            NextUnload = newTime + UnloadSpeed;
        }
        /// <summary>
        /// Pays for the whole amount at once and does not change ore.Amount or the cargo.
        /// </summary>
        public void UnloadOre(OreModel ore)
        {
            GlobalLogic.Instance.Game.Cash += (ore.Amount * GlobalLogic.Instance.GetOreValue(ore.OreType));
        }

        /// <summary>
        /// HP is not clamped. Once it falls below 1, the game state becomes GameOverLoss, and every
        /// later hit sets it again.
        /// </summary>
        public void TakeDamage(int amount)
        {
            HP -= amount;
            if(HP < 1)
            {
                GlobalLogic.Instance.Game.State = GameStates.GameOverLoss;
            }
        }
    }
}
