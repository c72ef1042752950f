    /// <summary>
    /// Names two weapon kinds; the default value is Rocket.
    /// </summary>
    public enum WeaponTypes
    {
        Rocket,
        Torpedo
    }
