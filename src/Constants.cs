/*
 * Holds fixed upper limits for upgrade levels and market listing counts, exposed as compile-time
 * constants.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class Constants
    {
        /// <summary>
        /// Each const is compiled into its callers, so changing one requires rebuilding the code
        /// that uses it.
        /// </summary>
        public const int MAX_ARMOR_LEVEL = 10;
        public const int MAX_AGGRESSOR_LEVEL = 5;
        public const int MAX_CARGO_SPACE_LEVEL = 100;
        public const int MAX_DEFENDER_LEVEL = 5;
        public const int MAX_FREIGHTER_LEVEL = 10;
        public const int MAX_HULL_POINTS_LEVEL = 10;
        public const int MAX_MINER_LEVEL = 5;
        public const int MAX_MINING_LASER_LEVEL = 10;
        public const int MAX_SENSOR_LEVEL = 10;
        public const int MAX_TURRET_LEVEL = 5;
        public const int MAX_UPGRADES_IN_MARKET = 10;
        public const int MAX_ITEMS_IN_MARKET = 5;


        /// <summary>
        /// The instance is created when the type initializes, though the const values are reached
        /// through the type name.
        /// </summary>
        public static Constants Instance = new Constants();
    }
}
