/*
 * Names the marketplace upgrades; None is zero and is the default.
 */
namespace ZentaVia.Games.Belter
{
    public enum MarketplaceUpgrades
    {
        None,
        CargoSpace,
        MiningLaser,
        HullPoints,
        Armor,
        Miner,
        Freighter,
        Defender
    }
}
