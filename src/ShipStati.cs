namespace ZentaVia.Games.Belter
{
    /// <summary>
    /// Player ship states, free flight, exploding or derelict.
    /// </summary>
    public enum ShipStati
    {
        Exploding,
        FreeFlight,
        Derelict
    }
}
