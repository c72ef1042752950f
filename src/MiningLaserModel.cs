/*
 * A mining laser part whose power, price and firing interval all follow its level. NextFire holds
 * when it may fire next.
 */
using System;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class MiningLaserModel : LevelableModel
    {
        public int Power { get { return (CurrentLevel); } }
        public int Cost { get { return 3000 * CurrentLevel; } }
        /// <summary>
        /// The interval shrinks as the level rises: 2 at level 1, 0.5 at level 4.
        /// </summary>
        public float FireRate { get { return 2f / this.CurrentLevel; } }
        public float NextFire;

        /// <summary>
        /// Schedules the next shot one FireRate after the given time, so a time of 10 at level 2
        /// gives 11.
        /// </summary>
        public void Reset(float nextFire)
        {
            this.NextFire = nextFire + this.FireRate;
        }
        public static MiningLaserModel CreateNew()
        {
            return new MiningLaserModel()
            {
                CurrentLevel = 1,
                MaxLevel = Constants.MAX_MINING_LASER_LEVEL
            };
        }
    }
}
