
/*
 * Ways sending over guaranteed delivery can fail: an exception, a timeout or a channel error.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocol.ErrorCodes
{
    public enum GuaranteedDeliverySendErrorCodes
    {
        Exception,
        Timeout,
        Channel,
    }
}
