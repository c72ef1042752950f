    /// <summary>
    /// Names four debris kinds, numbered from zero, Carrier first.
    /// </summary>
    public enum StarshipDebrisTypes
    {
        Carrier,
        Large,
        Medium,
        Small
    }
