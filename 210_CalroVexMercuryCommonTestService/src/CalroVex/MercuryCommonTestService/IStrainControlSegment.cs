namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// A segment that sets the strain; the next such segment starts from its EndStrain.
    /// </summary>
    public interface IStrainControlSegment
    {
        float EndStrain { get; }
    }
}
