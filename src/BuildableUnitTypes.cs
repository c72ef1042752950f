/// <summary>
/// Names nine buildable structures, each in small, medium and large sizes.
/// </summary>
public enum BuildableUnitTypes
{
    SmallStarbase,
    MediumStarbase,
    LargeStarbase,
    SmallStardock,
    MediumStardock,
    LargeStardock,
    SmallJumpgate,
    MediumJumpgate,
    LargeJumpgate
}
