/*
 * Two mailbox channels, numbered from zero.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals
{
    public enum MultiMailboxChannel
    {
        Channel1 = 0,
        Channel2 = 1
    }
}
