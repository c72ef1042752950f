/*
 * Stores an object's position and rotation as plain floats and rebuilds Unity Vector3 and
 * Quaternion values on demand. Plain float fields pass SaveBinder's check, which would refuse
 * types from Unity's assembly. All writes go through SetLocation and SetRotation.
 */
using System;

using UnityEngine;


namespace ZentaVia.Games.Belter
{ 
    [Serializable]
    public class LocatableObjectModel
    {
        public float X;
        public float Y;
        public float Z;

        public float RotX;
        public float RotY;
        public float RotZ;
        public float RotW;

        /// <summary>
        /// Returns a new Vector3 on each read, so changing its x leaves the object where it was;
        /// call SetLocation instead. Rotation works the same way.
        /// </summary>
        public Vector3 Location
        {
            get
            {
                return new Vector3(this.X, this.Y, this.Z);
            }
        }
        public Quaternion Rotation
        {
            get
            {
                return new Quaternion(this.RotX, this.RotY, this.RotZ, this.RotW);
            }
        }
        /// <summary>
        /// The distance from the world origin; a location of (3, 4, 0) gives 5.
        /// </summary>
        public float DistanceFromCenter
        {
            get
            {
                return (Vector3.Distance(this.Location, Vector3.zero));
            }
        }

        public void SetLocation(Vector3 location)
        {
            this.X = location.x;
            this.Y = location.y;
            this.Z = location.z;
        }
        public void SetRotation(Quaternion rotation)
        {
            this.RotX = rotation.x;
            this.RotY = rotation.y;
            this.RotZ = rotation.z;
            this.RotW = rotation.w;
        }
    }
}
