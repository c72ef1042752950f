/*
 * Cargo hold whose capacity and upgrade price scale with its level; ore enters through Add, which
 * merges stacks by ore type, and leaves one unit at a time through Transfer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class CargoModel : LevelableModel
    {
        public int MaxCapacity => 10 * CurrentLevel;

        public int Cost => 1500 * CurrentLevel;

        /// <summary>
        /// Fill ratio; e.g. 15 units held at level 2, with capacity 20, gives 0.75.
        /// </summary>
        public float Percentage => (float)TotalHeld / MaxCapacity;

        public int TotalHeld
        {
            get
            {
                var sum = 0;

                foreach (var item in Inventory)
                    sum += item.Amount;

                return sum;
            }
        }

        public bool IsEmpty => TotalHeld == 0;

        public bool IsFull => TotalHeld >= MaxCapacity;

        public List<OreModel> Inventory = new List<OreModel>();

        public static CargoModel CreateNew()
        {
            return new CargoModel()
            {
                MaxLevel = Constants.MAX_CARGO_SPACE_LEVEL,
                CurrentLevel = 1
            };
        }

        /// <summary>
        /// Does not check capacity, so callers test IsFull first. A new stack is a fresh object, so
        /// later changes to the argument do not reach the hold.
        /// </summary>
        public void Add(OreModel oreToAdd)
        {
            if (Inventory.Any(i => i.OreType == oreToAdd.OreType))
            {
                Inventory.First(i => i.OreType == oreToAdd.OreType).Amount += oreToAdd.Amount;

                return;
            }

            Inventory.Add(new OreModel { Amount = oreToAdd.Amount, OreType = oreToAdd.OreType });
        }

        /// <summary>
        /// Removes one unit from the first non-empty stack in list order and returns it as a
        /// single-unit ore, or returns null when every stack is empty. Emptied stacks stay in the
        /// list with Amount 0.
        /// </summary>
        public OreModel Transfer()
        {
            if(Inventory.Any(i => i.Amount > 0))
            {
                var model = new OreModel();

                model.OreType = Inventory.First(i => i.Amount > 0).OreType;
                model.Amount = 1;

                Inventory.First(i => i.Amount > 0).Amount--;

                return model;
            }

            return null;
        }
    }
}
