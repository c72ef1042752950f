/*
 * Pairs an ore type with an amount, which the starbase turns into cash.
 */
using System;

namespace ZentaVia.Games.Belter
{
    [Serializable]
    public class OreModel
    {
        public OreTypes OreType;
        public int Amount;
    }
}
