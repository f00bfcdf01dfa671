/*
 * Error from a request action: a code from the touchscreen link ErrorCodesEnum plus a message.
 */
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.CommandProtocol.Interfaces
{
    public interface IRequestActionError
    {
        ErrorCodesEnum ErrorCode { get; }
        string ErrorMessage { get; }
    }
}
