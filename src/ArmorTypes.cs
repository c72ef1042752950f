/*
 * Names five armor kinds, numbered from zero in this order.
 */
namespace ZentaVia.Games.Belter
{
    public enum ArmorTypes
    {
        Standard,
        Ablative,
        Reflexive,
        HardPlate,
        Diamond
    }
}
