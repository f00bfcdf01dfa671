namespace CalroVex.CommonComponents.ElectroForceData.Readers.V2;

/// <summary>
/// The position is absolute: it already includes the startPosition offset passed to Read.
/// </summary>
public sealed class BlockStreamHalt
{
    /// <summary>
    /// Why the read stopped.
    /// </summary>
    public HaltReason Reason { get; }

    /// <summary>
    /// The absolute stream position at which the next read should start. This is
    /// equal to <c>startPosition + stream.Position</c> at the time the halt was
    /// produced.
    /// </summary>
    public long ResumeAt { get; }

    public BlockStreamHalt(HaltReason reason, long resumeAt)
    {
        Reason = reason;
        ResumeAt = resumeAt;
    }

    /// <summary>
    /// This shows the reason and the resume position together, which is handy when logging why a
    /// read stopped.
    /// </summary>
    public override string ToString() => $"Halt({Reason} @ {ResumeAt})";
}
