    /// <summary>
    /// Names a single rocket type, which has the value zero.
    /// </summary>
    public enum RocketTypes
    {
        RocketType1
    }
