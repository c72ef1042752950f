/*
 * Names seven placeable objects, numbered from zero, Barrier first.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public enum PlaceableObjectTypes
    {
        Barrier,
        Turret,
        Sensor,
        Aggressor,
        Defender,
        Miner,
        Freighter
    }
}
