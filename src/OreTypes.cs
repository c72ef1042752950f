/*
 * Names eight ore kinds, numbered from zero, Carbon first.
 */
namespace ZentaVia.Games.Belter
{
    public enum OreTypes
    {
        Carbon,
        Silicon,
        Iron,
        Copper,
        Silver,
        Gold,
        Platinum,
        Diamond
    }
}
