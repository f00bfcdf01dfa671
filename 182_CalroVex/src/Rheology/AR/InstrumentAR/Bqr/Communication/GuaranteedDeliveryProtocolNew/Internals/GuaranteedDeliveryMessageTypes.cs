/*
 * Message kinds for guaranteed delivery, stored as a byte, with zero meaning unknown.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.GuaranteedDeliveryProtocolNew.Internals
{
    public enum GuaranteedDeliveryMessageTypes : byte
    {
        Unknown = 0,
        Send = 1,
        Acknowldege = 2,
        Ping = 3,
        Reset = 4
    }
}
