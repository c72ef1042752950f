/*
 * Names the statuses the unit scripts switch on; New is zero, the default value of an unset field.
 */
namespace ZentaVia.Games.Belter
{
    public enum FriendlyUnitStatuses
    {
        New,
        Idle,
        Patrolling,
        Mining,
        HeadingTowardsTarget,
        HeadingTowardsHome,
        Dying,
        Attacking,
        Loading,
        Unloading,
        Special1,
        Repairing
    }
}
