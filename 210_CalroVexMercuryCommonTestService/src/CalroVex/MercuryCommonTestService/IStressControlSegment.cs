namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// A segment that sets the stress; the next such segment starts from its EndStress.
    /// </summary>
    public interface IStressControlSegment
    {
        float EndStress { get; }
    }
}
