namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// A segment that sets the humidity; the next such segment starts from its EndHumidity.
    /// </summary>
    public interface IHumidityControlSegment
    {
        float EndHumidity { get; }
    }
}
