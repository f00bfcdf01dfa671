/*
 * Keeps the touchscreen link facade's last error code behind a lock. Each stored code is handed
 * out once on read, and callers can record a code and cancel work in one step.
 */
using System.Threading;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.MultiMailboxProtocolNew.Internals.Models;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Facades;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.ErrorCodes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.TouchscreenLink.Facades
{
    public partial class TouchscreenLinkFacade
    {
        #region Fields

        private readonly object errorLock = new object();

        /// <summary>
        /// GetError resets this to default, so each stored code is returned at most once.
        /// </summary>
        private ErrorCodeDetails error;

        #endregion
        #region FaultHandling

        // Unable to fail
        private ErrorCodeDetails GetError()
        {
            lock (errorLock)
            {
                var result = error;

                // When nothing is stored, a new NoActiveGeometryFound details object is returned
                // and the field is left unchanged.
                if (result == default)
                {
                    return new ErrorCodeDetails(ErrorCodesEnum.NoActiveGeometryFound);
                }

                error = default;

                return result;
            }
        }

        // Unable to fail
        private void SetError(ErrorCodesEnum value)
        {
            lock (errorLock)
            {
                error = new ErrorCodeDetails(value);
            }
        }


        // Unable to fail
        public void SetErrorCode(ErrorCodesEnum value)
        {
            lock (errorLock)
            {
                error = new ErrorCodeDetails(value);
            }
        }


        public void Abort(ErrorCodesEnum value, CancellationTokenSource cts)
        {
            // The code is recorded before cancelling, so code that reacts to the cancellation can
            // already read it.
            SetErrorCode(value);

            cts.Cancel();
        }
        #endregion
    }
}
