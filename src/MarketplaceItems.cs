/*
 * Names the buyable items; None is zero and is the default.
 */
namespace ZentaVia.Games.Belter
{
    public enum MarketplaceItems
    {
        None,
        Miner,
        Freighter,
        Defender
    }
}
