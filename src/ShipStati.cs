namespace ZentaVia.Games.Belter
{
    /// <summary>
    /// Player ship states, free flight or exploding.
    /// </summary>
    public enum ShipStati
    {
        Exploding,
        FreeFlight
    }
}
