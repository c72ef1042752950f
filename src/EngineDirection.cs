/*
 * Names two engine directions; the default value is Forward.
 */
namespace ZentaVia.Games.Belter
{
    public enum EngineDirection
    {
        Forward,
        Reverse
    }
}
