/*
 * Names three kinds of defense structure, numbered from zero upward.
 */
namespace ZentaVia.Games.Belter
{
    public enum DefenseStructureType
    {
        Turret,
        Barrier,
        Sensor
    }
}
