/*
 * Adds to the response validator a way to set an error for injection, using header-create error
 * codes and a message.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    public interface IQaMultiMailboxResponseValidator : IMultiMailboxResponseValidator
    {
        void SetErrorToInject(MultiMailboxHeaderCreateErrorCodes code, string message);
    }
}
