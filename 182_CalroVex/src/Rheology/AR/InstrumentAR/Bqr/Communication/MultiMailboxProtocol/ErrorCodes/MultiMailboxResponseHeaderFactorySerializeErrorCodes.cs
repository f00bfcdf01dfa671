
/*
 * Response header serialization fails only when the header is null.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes
{
    public enum MultiMailboxResponseHeaderFactorySerializeErrorCodes
    {
        MessageHeaderIsNull,
    }
}
