/*
 * A hull part whose maximum follows its upgrade level, plus the price of the next level.
 */
using System;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class HullModel : LevelableModel
    {
        public int Current;
        /// <summary>
        /// Table by level: 10, 25, then doubling from 50 at level 3 to 6400 at level 10. Any level
        /// outside 1–10, including 0, reads 10.
        /// </summary>
        public int Max
        {
            get
            {
                switch(CurrentLevel)
                {
                    case 1:
                        return(10);
                    case 2: 
                        return(25);
                    case 3:
                        return (50);
                    case 4:
                        return (100);
                    case 5:
                        return (200);
                    case 6:
                        return (400);
                    case 7:
                        return (800);
                    case 8:
                        return (1600);
                    case 9:
                        return (3200);
                    case 10:
                        return (6400);
                    default:
                        return(10);
                }
            }
        }
        /// <summary>
        /// The price of the next upgrade, from the current level; level 3 costs 7500.
        /// </summary>
        public int Cost { get { return 2500 * CurrentLevel; } }
        public static HullModel CreateNew()
        {
            return new HullModel()
            {
                CurrentLevel = 1,
                MaxLevel = Constants.MAX_HULL_POINTS_LEVEL
            };
        }
    }
}
