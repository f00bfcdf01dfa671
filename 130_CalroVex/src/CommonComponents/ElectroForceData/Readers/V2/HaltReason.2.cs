namespace CalroVex.CommonComponents.ElectroForceData.Readers.V2
{
    /// <summary>
    /// Why reading stopped: end of stream, or too few bytes for a block header or body.
    /// </summary>
    public enum HaltReason
    {
        EndOfStream, NeedMoreBytesForHeader, NeedMoreBytesForBlock
    }
}
