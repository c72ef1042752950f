/*
 * Ship engine tuning values plus the current velocity.
 */
using System;

using UnityEngine;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class EngineModel
    {
        public float MaxForwardSpeed;
        public float MaxReverseSpeed;
        public float AccelerationRate;
        public float StrafeSpeed;
        public float Velocity;

        /// <summary>
        /// Starting engine: forward cap 3, reverse cap a quarter of that (0.75), strafe 1.5 and
        /// acceleration 0.1, with Velocity starting at 0.
        /// </summary>
        public static EngineModel CreateNew()
        {
            return new EngineModel()
            {
                AccelerationRate = 0.1f,
                MaxForwardSpeed = 3f,
                MaxReverseSpeed = 3f / 4f,
                StrafeSpeed = 1.5f
            };
        }
    }
}
