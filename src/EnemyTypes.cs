/*
 * Names six enemy kinds, numbered from zero, Minion first.
 */
namespace ZentaVia.Games.Belter
{
    public enum EnemyTypes
    {
        Minion,
        Soldier,
        Tank,
        Carrier,
        Spy,
        Boss
    }
}
