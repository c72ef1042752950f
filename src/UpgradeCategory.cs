/*
 * Names four upgrade categories, numbered from zero, Mining first.
 */
namespace ZentaVia.Games.Belter
{
    public enum UpgradeCategory
    {
        Mining,
        Propulsion,
        Combat,
        Utility
    }
}
