namespace CalroVex.MercuryCommonSchedulingService
{
    /// <summary>
    /// Error codes the scheduling service logs.
    /// </summary>
    public enum SchedulingServiceExceptionCodes : ushort
    {
        FailedScheduledListWrite = 1,
        FailedToLoadScheduledListRead,
        TimeConflict
    }
}
