/*
 * Serializable snapshot of raid progress: whether a raid runs, its current wave, enemies left in
 * it and when the next raid is due.
 */
using System;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class ActiveRaidStateModel
    {
        public bool RaidInProgress;
        public int CurrentWaveIndex;
        public int EnemiesRemainingInWave;
        public float NextScheduledRaidTime;
    }
}
