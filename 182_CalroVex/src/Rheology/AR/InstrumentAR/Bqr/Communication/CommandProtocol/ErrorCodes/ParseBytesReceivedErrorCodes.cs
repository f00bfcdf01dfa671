/*
 * Failure code for parsing received bytes, when the buffer is too short.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.ErrorCodes
{
    public enum ParseBytesReceivedErrorCodes
    {
        BufferTooShort,
    }
}
