namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Interfaces
{
    #region [ Interface ] IErrorDetection

    /// <summary>
    /// Defines generic interface to an error detection implementation.
    /// </summary>
    public interface IErrorDetection
    {
        /// <summary>
        /// Computes a checksum over the whole buffer.
        /// </summary>
        int CalculateChecksum(byte[] buffer);
        /// <summary>
        /// Computes a checksum over length bytes starting at offset.
        /// </summary>
        int CalculateChecksum(byte[] buffer, int offset, int length);
    }
    #endregion
}
