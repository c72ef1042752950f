/*
 * Armor with a current value and a level; its cap and upgrade price grow linearly with level, by
 * 10 points and 1000 per level.
 */
using System;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class ArmorModel : LevelableModel
    {
        public int Current;

        public int Max => 10 * CurrentLevel;

        public int Cost => 1000 * CurrentLevel;


        /// <summary>
        /// Starts at level 1 with Current equal to Max, which is 10 × 1.
        /// </summary>
        public static ArmorModel CreateNew()
        {
            return new ArmorModel()
            {
                CurrentLevel = 1,
                Current = 10,
                MaxLevel = Constants.MAX_ARMOR_LEVEL
            };
        }
    }
}
