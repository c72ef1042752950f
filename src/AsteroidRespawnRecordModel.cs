/*
 * Records when an asteroid ran out and when and where it reappears; RespawnTime is on the
 * Time.time clock, so IsRespawning stays true until that moment.
 */
using System;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class AsteroidRespawnRecordModel
    {
        public float DepletionTime;
        public float RespawnTime;
        public Vector3 RespawnPosition;

        public bool IsRespawning => Time.time < RespawnTime;
    }
}
