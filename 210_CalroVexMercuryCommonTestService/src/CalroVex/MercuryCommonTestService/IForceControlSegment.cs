namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// A segment that sets the force; the next such segment starts from its EndForce.
    /// </summary>
    public interface IForceControlSegment
    {
        float EndForce { get; }
    }
}
