/*
 * Picks one of two guaranteed delivery channels, numbered from zero.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals
{
    public enum GuaranteedDeliveryChannelEnum
    {
        Channel1 = 0,
        Channel2 = 1
    }
}
