    /// <summary>
    /// Names two rocket guidance kinds; the default value is Balistic.
    /// </summary>
    public enum RocketGuidanceTypes
    {
        Balistic,
        Homing
    }
