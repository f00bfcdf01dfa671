
/*
 * Response header deserialization fails only when the buffer is too short.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes
{
    public enum MultiMailboxResponseHeaderFactoryDeserializeErrorCodes
    {
        BufferTooShort,
    }
}
