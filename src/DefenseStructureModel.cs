/*
 * A placeable defense structure whose maximum hit points grow by 10 per level.
 */
using System;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class DefenseStructureModel : LevelableLocatableObjectModel
    {
        public DefenseStructureType StructureType;
        public int Damage;
        public float DetectionRange;
        public float FireRate;
        public bool Deployed;
        public int HitPoints;

        public int MaxHitPoints => CurrentLevel * 10;

        /// <summary>
        /// Caps the level at 5 and fills hit points for the current level, so CurrentLevel should
        /// be set before calling; raising the level afterwards does not refill HitPoints.
        /// </summary>
        public void Deploy(Vector3 location, Quaternion rotation)
        {
            MaxLevel = 5;

            HitPoints = MaxHitPoints;
            
            SetLocation(location);
            
            SetRotation(rotation);
            
            Deployed = true;
        }
    }
}
