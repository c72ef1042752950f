/*
 * Holds the asteroids of one ring-shaped field lying between an inner and an outer radius.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class AsteroidFieldModel
    {
        public float InnerRadius;
        public float OuterRadius;
        public int MaxPlacementAttempts;

        public List<AsteroidModel> Asteroids;

        public int AsteroidCount => Asteroids.Count;

        /// <summary>
        /// Counts by scanning the whole list on every read.
        /// </summary>
        public int ActiveAsteroidCount => Asteroids.Count(a => a.IsActive);



        /// <summary>
        /// Field index n spans radii 3(n+1) to 3(n+2), so index 0 covers 3 to 6 and index 1 covers
        /// 6 to 9; neighbouring fields share an edge.
        /// </summary>
        public static AsteroidFieldModel CreateNew(int index)
        {
            return new AsteroidFieldModel()
            {
                Asteroids = new List<AsteroidModel>(),
                InnerRadius = 3 * (index + 1),
                OuterRadius = 3 * (index + 2)
            };
        }
    }
}
