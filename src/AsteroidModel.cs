/*
 * An asteroid carries a list of ore stacks: SetOres fills it from the asteroid's size type and
 * ring, and Mine later draws random amounts out of it until MineIsEmpty holds. SetOres also gives
 * the asteroid a fresh Id and creates the Materials list, so it runs before the asteroid is mined.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class AsteroidModel : LocatableObjectModel
    {
        public Guid Id;
        public int Type;
        
        public bool IsActive;
        public bool IsTargetted;

        public int SizeType;

        public List<OreModel> Materials;

        public bool MineIsEmpty => Materials.Count(m => m.Amount > 0) == 0;

        /// <summary>
        /// Picks a random ore index from 0 to level − 1 and takes up to power units from the stack
        /// at that list position; e.g. a stack with 5 left and power 8 yields 5 and leaves 0. If
        /// that stack is absent or empty, the result has Amount 0 and no ore type set.
        /// </summary>
        public OreModel Mine(int power, int level)
        {
            var mined = new OreModel { Amount = 0 };

            var type = UnityEngine.Random.Range(0, level);

            // Locking the list keeps concurrent Mine calls from both reading the same amount
            // before either subtracts.
            lock(Materials)
            {
                if (Materials.Any(m => (int)m.OreType == type) && Materials[type].Amount > 0)
                {
                    if (Materials[type].Amount < power)
                        power = Materials[type].Amount;

                    Materials[type].Amount -= power;

                    mined = new OreModel { Amount = power, OreType = Materials[type].OreType };
                }
            }

            return mined;
        }

        public void SetOres(int ring)
        {
            Id = Guid.NewGuid();

            Materials = new List<OreModel>();

            var max = 0;

            // Size types 1 to 4 set the total to 150, 250, 500 or 1000 units; any other value
            // gives 100.
            switch (SizeType)
            {
                case 1:
                    max = 150;
                    break;
                case 2:
                    max = 250;
                    break;
                case 3:
                    max = 500;
                    break;
                case 4:
                    max = 1000;
                    break;
                default:
                    max = 100;
                    break;
            }

            var maxTypes = GetMaxOreTypeIndex(ring);

            var oreCounts = new List<int> { 0, 0, 0, 0, 0, 0, 0 };

            var chances = new List<int> { 100, 30, 25, 20, 15, 10, 5 };

            // Rarer ores are drawn first, each between 0 and max / chance − 1; e.g. max 250 with
            // chance 30 gives 0 to 7. Index 0 is never drawn here and takes the remainder next, so
            // the stacks always sum to max.
            for (int i = maxTypes - 1; i > 0; i--)
            {
                oreCounts[i] = UnityEngine.Random.Range(0, max / chances[i]);
            }

            oreCounts[0] = max - oreCounts.Sum();

            for (int i = 0; i < maxTypes; i++)
            {
                Materials.Add(new OreModel { Amount = oreCounts[i], OreType = (OreTypes)i });
            }
        }

        /// <summary>
        /// Maps a ring to the number of ore types: rings below 3 give 1, below 5 give 2, below 7
        /// give 4, below 9 give 6, and any other ring gives all 7.
        /// </summary>
        private int GetMaxOreTypeIndex(int ring)
        {
            if (ring < 3)
                return 1;

            if (ring < 5)
                return 2;

            if (ring < 7)
                return 4;

            if (ring < 9)
                return 6;

            return 7;
        }
    }
}
