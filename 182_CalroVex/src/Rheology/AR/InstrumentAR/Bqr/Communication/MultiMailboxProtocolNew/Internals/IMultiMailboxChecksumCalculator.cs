using Immutable2;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals
{
    /// <summary>
    /// Produces 32-bit header and payload checksums; each side must use the same implementation.
    /// </summary>
    public partial interface IMultiMailboxChecksumCalculator
    {
    }
}
