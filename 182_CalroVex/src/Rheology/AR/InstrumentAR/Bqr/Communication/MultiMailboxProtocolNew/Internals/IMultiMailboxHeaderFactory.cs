using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals
{
    /// <summary>
    /// Converts between header objects and their fixed 14-byte wire form, and builds headers for
    /// outgoing payloads.
    /// </summary>
    public partial interface IMultiMailboxHeaderFactory
    {
    }
}
