/*
 * Names two marketplace entry kinds; the default value is Upgrade.
 */
namespace ZentaVia.Games.Belter
{
    public enum MarketplaceTypes
    {
        Upgrade,
        Item
    }
}
