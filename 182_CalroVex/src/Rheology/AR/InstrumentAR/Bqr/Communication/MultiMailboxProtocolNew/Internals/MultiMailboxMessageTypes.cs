/*
 * Byte-sized message kinds; Unknown is 0, the default value.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals
{
    public enum MultiMailboxMessageTypes : byte
    {
        Unknown = 0,
        Send = 1,
        Acknowldege = 2
    }
}
