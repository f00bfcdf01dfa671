/*
 * Adds to the message validator a way to set a validation error code and message for injection.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.ErrorCodes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocol.Interfaces
{
    interface IQaMultiMailboxMessageValidator : IMultiMailboxMessageValidator
    {
        void SetErrorToInject(MultiMailboxMessageValidatorValidateErrorCodes error, string message);
    }
}
