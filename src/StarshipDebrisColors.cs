    /// <summary>
    /// Names six debris colors, numbered from zero in this order.
    /// </summary>
    public enum StarshipDebrisColors
    {
        Red,
        Gray,
        Blue,
        Green,
        Purple,
        Teal
    }
