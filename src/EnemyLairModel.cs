/*
 * An enemy lair whose health scales with its ring, placed at a random angle around the origin.
 */
using System;
using System.Security.Principal;

using UnityEngine;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class EnemyLairModel : LocatableObjectModel
    {
        public Guid Id;

        public bool IsActive;
        public bool IsSpawning;

        public int Health;

        public int SpawnIndex;

        /// <summary>
        /// Starts inactive with health 100 × ring and a new Id.
        /// </summary>
        public EnemyLairModel(int ring)
        {
            Id = Guid.NewGuid();

            IsActive = false;
            IsSpawning = false;

            Health = 100 * ring;

            SpawnIndex = 0;
        }

        /// <summary>
        /// Only IsActive changes here; IsSpawning keeps its value.
        /// </summary>
        public void BeginSpawning()
        {
            this.IsActive = true;
        }

        /// <summary>
        /// Uses ring 150, which gives health 15000 and a radius of 5 × 152 − 2 = 758.
        /// </summary>
        public static EnemyLairModel CreateLair()
        {
            var model = new EnemyLairModel(150);

            model.SetLocation(GetLocation(150));

            return model;
        }

        /// <summary>
        /// Places the point on a circle of radius 5 × (ring + 2) − 2 in the XY plane.
        /// </summary>
        private static Vector3 GetLocation(int ring)
        {
            var angle = UnityEngine.Random.Range(0, UnityEngine.Mathf.PI * 2); // random angle in radians
            var radius = 5 * (ring + 2) - 2; // fixed distance from base center
            var x = Mathf.Cos(angle) * radius;
            var y = Mathf.Sin(angle) * radius;
            return new Vector3(x, y, 0f);
        }
    }
}
