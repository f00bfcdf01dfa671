namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// A segment that sets the temperature; the next such segment starts from its EndTemperature.
    /// </summary>
    public interface ITemperatureControlSegment
    {
        float EndTemperature { get; }
    }
}
