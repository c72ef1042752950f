    /// <summary>
    /// Names six demo modes, numbered from zero in this order.
    /// </summary>
    public enum DemoModes
    {
        PremadeStarshipViewer,
        FleetViewer,
        MainMenu,
        ComponentViewer,
        JumpgateViewer,
        StardockViewer
    }
