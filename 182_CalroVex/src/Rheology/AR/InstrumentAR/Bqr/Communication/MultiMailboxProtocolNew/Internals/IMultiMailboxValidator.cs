using Immutable2;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals
{
    /// <summary>
    /// Validates received headers and payloads, returning success or the first problem found.
    /// </summary>
    public partial interface IMultiMailboxValidator
    {
    }
}
