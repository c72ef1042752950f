/*
 * Names three placement modes; None is zero and is the default.
 */
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public enum PlaceableObjectModes
    {
        None,
        Placing,
        Placed
    }
}
