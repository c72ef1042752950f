    /// <summary>
    /// Names six color schemes, numbered from zero in this order.
    /// </summary>
    public enum ColorSchemeTypes
    {
        Red,
        Gray,
        Blue,
        Green,
        Purple,
        Teal
    }
