namespace CalroVex.CommonComponents.ElectroForceData.Readers.V2;

/// <summary>
/// Every Read enumeration ends with exactly one of these reasons.
/// </summary>
public enum HaltReason
{
    /// <summary>
    /// Reached the end of the file. This is the default case used in
    /// file-backed read methods.
    /// </summary>
    EndOfStream,

    /// <summary>
    /// Insufficient data available to decode the next block header.
    /// </summary>
    NeedMoreBytesForHeader,

    /// <summary>
    /// The block header was read but the data length in the header
    /// indicates more data than is currently available in the stream.
    /// </summary>
    NeedMoreBytesForBlock,
}
