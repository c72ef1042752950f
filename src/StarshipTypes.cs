/// <summary>
/// Names four starship kinds, numbered from zero, Carrier first.
/// </summary>
public enum StarshipTypes
{
    Carrier,
    Large,
    Medium,
    Small
}
