/*
 * Creates a black hole at a random point on a circle of radius 1000 around the origin in the XY
 * plane, with a random 3D orientation.
 */
using System;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class BlackHoleModel : LocatableObjectModel
    {
        public Guid SecretId;

        /// <summary>
        /// The position is (cos a, sin a, 0) × 1000 for a random angle a between 0 and 2π.
        /// </summary>
        public static BlackHoleModel CreateNew()
        {
            var angle = UnityEngine.Random.Range(0, UnityEngine.Mathf.PI * 2); // random angle in radians
            var radius = 1000f; // fixed distance from base center
            var x = Mathf.Cos(angle) * radius;
            var y = Mathf.Sin(angle) * radius;
            var pos = new Vector3(x, y, 0f);
            
            var model = new BlackHoleModel { SecretId = Guid.Empty };
            
            model.SetLocation(pos);
            model.SetRotation(UnityEngine.Random.rotation);
            
            return model;
        }
    }
}
