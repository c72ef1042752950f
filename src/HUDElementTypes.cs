/*
 * Names three HUD indicator kinds, numbered from zero in this order.
 */
namespace ZentaVia.Games.Belter
{
    public enum HUDELementTypes
    {
        MineIndicator,
        DockIndicator,
        AttackIndicator
    }
}
