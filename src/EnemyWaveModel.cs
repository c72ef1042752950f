/*
 * A Unity ScriptableObject type that declares no data of its own.
 */
using System;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class EnemyWaveModel : ScriptableObject
    {
        public EnemyWaveModel() { }
    }
}
