/*
 * Accepts a status code only when it is zero, the value Calculate writes into every header it
 * builds.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Classes
{
    public sealed class MultiMailboxMessageStatusCodeValidator : IMultiMailboxStatusCodeValidator
    {
        public bool Validate(byte statusCode)
        {
            return statusCode == 0;
        }
    }
}
