/*
 * Names four enemy statuses; the default value is Inactive.
 */
namespace ZentaVia.Games.Belter
{
    public enum EnemyStatuses
    {
        Inactive,
        HeadingTowardsBase,
        AttackingBase,
        Dying
    }
}
