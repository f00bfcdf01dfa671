namespace CalroVex.MercuryCommonTestService.Enums
{
    /// <summary>
    /// Where a segment stands in the run of its procedure.
    /// </summary>
    public enum SegmentStatus
    {
        NotStarted,
        Aborted,
        Active,
        Complete,
        Completed,
        Current,
        Defined,
        Editable,
        Executing,
        Finished,
        Future,
        Idle,
        Pending,
        Queued,
        Ready,
        Repeating,
        Running,
        Skipped,
        Stopped,
        Waiting,
        AUTO_COMP_SEGMENT,
        MANUAL_COMP_SEGMENT
    }
}
