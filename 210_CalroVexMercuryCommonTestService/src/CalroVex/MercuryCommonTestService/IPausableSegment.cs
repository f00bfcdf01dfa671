namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// A segment whose run the instrument can pause.
    /// </summary>
    public interface IPausableSegment
    {
        bool IsPaused { get; set; }
    }
}
