/*
 * Names four friendly unit kinds, numbered from zero, Miner first.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public enum FriendlyUnitTypes
    {
        Miner,
        Defender,
        Aggressor,
        Freighter
    }
}
