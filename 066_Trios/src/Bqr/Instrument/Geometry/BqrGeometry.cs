/*
 * Runs the instrument's zero-gap routine and reports every outcome as a ZeroGapResponse instead of
 * throwing. ZeroGapAsync first claims a single-run flag under a lock. It then subscribes
 * GapStateChangedHandler to the handler the factory supplies, starts that handler, and blocks on a
 * pool thread until the handler signals completion or an error, the token is cancelled, or the
 * timeout passes. The callback grants raise-head permission when asked and records errors in the
 * shared event and message fields that the waiting call reads. After completion, WaitForHeadToStop
 * polls the gap reading until it stops changing, using the time that remains.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;
using Trios.Bqr.Instrument.Geometry.ErrorCodes;
using Trios.Bqr.Instrument.Geometry.Responses;
using Trios.Bqr.TouchscreenLink.Handlers.ZeroGap;
using Trios.Bqr.TouchscreenLink.Shared;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;

namespace Trios.Bqr.Instrument.Geometry
{
    /// <summary>
    /// One instance keeps its wait events and in-progress flag across calls, so only one zero gap
    /// runs at a time per instance.
    /// </summary>
    public class BqrGeometry : IBqrGeometry
    {

        /// <summary>
        /// Positions of the handles in the array passed to WaitHandle.WaitAny in ZeroGapAsync;
        /// reordering that array without changing these breaks the mapping of results.
        /// </summary>
        private const int INDEX_SUCCESS = 0;
        private const int INDEX_HANDLER_ERROR = 1;
        private const int INDEX_CANCELLED = 2;

        private readonly IInstrumentArFactory _instrumentArFactory;
        private readonly ITimeoutHelperFactory _timeoutHelperFactory;

        /// <summary>
        /// Set by GapStateChangedHandler when the handler reports ZeroingGapCompleted.
        /// </summary>
        private readonly ManualResetEvent _zeroGapCompletedEvt;
        private readonly object _lock = new object();
        /// <summary>
        /// True while a ZeroGapAsync call owns the routine; it is tested and changed only inside
        /// _lock.
        /// </summary>
        private volatile bool _isZeroingGapInProgress;
        private readonly ManualResetEvent _gapStateChangedHandlerErrorEvt;
        /// <summary>
        /// Written before _gapStateChangedHandlerErrorEvt is set, so a call that wakes on that
        /// event reads the message that goes with it.
        /// </summary>
        private string _gapStateChangedHandlerErrorMessage;
        private readonly ManualResetEvent _gapMovingStateChangedHandlerErrorEvt;

        public BqrGeometry(IInstrumentArFactory instrumentArFactory , ITimeoutHelperFactory  timeoutHelperFactory)
        {
            _instrumentArFactory = instrumentArFactory.ThrowIfNull(nameof(instrumentArFactory));
            _timeoutHelperFactory = timeoutHelperFactory.ThrowIfNull(nameof(timeoutHelperFactory));
            _zeroGapCompletedEvt = new ManualResetEvent(false);
            _gapStateChangedHandlerErrorEvt = new ManualResetEvent(false);
            _gapMovingStateChangedHandlerErrorEvt = new ManualResetEvent(false);
        }

        public async Task<ZeroGapResponse> ZeroGapAsync(ZeroGapRaiseHeadAction zeroGapRaiseHeadAction, int timeoutMs,
            CancellationToken cancellationToken)
        {
            IZeroGapHandler zeroGapHandler = null;
            // Records whether this call set the in-progress flag, so that a call rejected as a
            // duplicate does not clear, in finally, the flag of the run still going.
            bool ownsZeroGap = false;
            try
            {
                //Safeguard to make sure we only zero gap a single time.
                lock (_lock)
                {
                    if (_isZeroingGapInProgress)
                    {
                        return new ZeroGapResponse(ZeroGapErrorCodes.AlreadyZeroingGap, "Zero Gap is already being performed.");
                    }

                    _isZeroingGapInProgress = true;
                    ownsZeroGap = true;
                }

                // Started before the handler runs; the head-stop poll later receives
                // timeoutHelper.GetRemainingTime() rather than the full timeoutMs.
                var timeoutHelper = _timeoutHelperFactory.CreateNew(timeoutMs);

                IInstrumentAr instrument = _instrumentArFactory.GetInstrumentAr();
                zeroGapHandler = _instrumentArFactory.GetZeroGapHandler();
                if (zeroGapHandler == null)
                {
                    return new ZeroGapResponse(ZeroGapErrorCodes.Exception, nameof(zeroGapHandler) + " is null");
                }
                
                var gapControl = _instrumentArFactory.GetArGapControlBackground();
                if(gapControl == null)
                {
                    return new ZeroGapResponse(ZeroGapErrorCodes.Exception, nameof(gapControl) + " is null");
                }

                // Clears signals and text left by an earlier run; this must happen before Perform,
                // or a stale signal would be taken as this run's result.
                _zeroGapCompletedEvt.Reset();
                _gapStateChangedHandlerErrorEvt.Reset();
                _gapStateChangedHandlerErrorMessage = null;

                // Hook up the zero gap events (GapStateChanged) before we perform
                zeroGapHandler.GapStateChanged += GapStateChangedHandler;

                zeroGapHandler.AllowUserHeadMovement = true;
                zeroGapHandler.RaiseHeadAction = zeroGapRaiseHeadAction;

                // Perform starts the routine; the handler was subscribed first so no state change
                // is missed. The wait that follows uses the full timeoutMs, and WaitAny returns
                // the lowest index among the signalled handles, so completion wins over an error
                // that is set at the same moment.
                zeroGapHandler.Perform();
                // wait for the zero gap handler to finish or error. 
                var index = await Task.Run(async () => await Task.FromResult(WaitHandle.WaitAny(new WaitHandle[] { _zeroGapCompletedEvt, _gapStateChangedHandlerErrorEvt, cancellationToken.WaitHandle }, timeoutMs))).ConfigureAwait(false);
                // Index 0 (completion) passes all three checks and goes on to the head-stop poll.
                if (index == INDEX_HANDLER_ERROR)
                {
                    return new ZeroGapResponse(ZeroGapErrorCodes.HandlerError, _gapStateChangedHandlerErrorMessage);
                }
                if (index == INDEX_CANCELLED)
                {
                    return new ZeroGapResponse(ZeroGapErrorCodes.Cancelled);
                }
                if (index == WaitHandle.WaitTimeout)
                {
                    return new ZeroGapResponse(ZeroGapErrorCodes.Timeout, $"{nameof(ZeroGapAsync)} operation did not complete within the allocated time of { timeoutMs } ms.");
                }

                // wait for the head to precisely stop. 
               
                var raiseHeadResponse = await WaitForHeadToStop(gapControl, 500, _timeoutHelperFactory, timeoutHelper.GetRemainingTime(),
                    cancellationToken);
                // The poll checks every 500 ms, so the head counts as stopped once two readings
                // 500 ms apart are equal. Its Timeout and Cancelled codes keep their meaning; any
                // other error becomes Exception with the poll's detail text.
                if (raiseHeadResponse.Ok)
                {
                    return new ZeroGapResponse();
                }
                else
                {
                    if (raiseHeadResponse.Error.Code == ErrorCodes.WaitForHeadToStopErrorCodes.Timeout)
                    {
                        return new ZeroGapResponse(ZeroGapErrorCodes.Timeout, $"{nameof(ZeroGapAsync)} operation did not complete within the allocated time of { timeoutMs } ms.");
                    }
                    if (raiseHeadResponse.Error.Code == ErrorCodes.WaitForHeadToStopErrorCodes.Cancelled)
                    {
                        return new ZeroGapResponse(ZeroGapErrorCodes.Cancelled);
                    }

                    return new ZeroGapResponse(ZeroGapErrorCodes.Exception, raiseHeadResponse.Error.Detail);
                }
            }
            catch (TimeoutException ex)
            {
                // These catches turn any throw, including one from the factory calls, into a
                // response; finally still runs after each.
                return new ZeroGapResponse(ZeroGapErrorCodes.Timeout, $"{nameof(timeoutMs)}: {timeoutMs}, {nameof(ex)}: {ex}");
            }
            catch (OperationCanceledException ex)
            {
                return new ZeroGapResponse(ZeroGapErrorCodes.Cancelled, $"{ex}");
            }
            catch (Exception ex)
            {
                return new ZeroGapResponse(ZeroGapErrorCodes.Exception, $"{ex}");
            }
            finally
            {
                // Unsubscribes so later handler events no longer touch this instance's events, and
                // cancels the routine if it is still running after a timeout, cancellation, error
                // or exception.
                if (zeroGapHandler != null)
                {
                    zeroGapHandler.GapStateChanged -= GapStateChangedHandler;
                    if (zeroGapHandler.IsRunning)
                    {
                        zeroGapHandler.Cancel();
                    }
                }
                // Only the call that claimed the flag clears it.
                lock (_lock)
                {
                    if (ownsZeroGap)
                    {
                        _isZeroingGapInProgress = false;
                    }
                }
            }
        }

        /// <summary>
        /// Wait until an instruments head stops moving
        /// </summary>
        /// <param name="gapControl"> The gap control to monitor when the instruments head has stopped moving </param>
        /// <param name="periodMs"> The polling delay in ms</param>
        /// <param name="timeoutMs"> The maximum amount of time to wait in ms </param>
        /// <param name="cancellationToken"> A token that can be cancelled to abort the process,
        ///                                  if the token is not cancelled the process will complete or timeout </param>
        /// <returns><see cref="WaitForHeadToStopResponse"/></returns>
        public static async Task<WaitForHeadToStopResponse> WaitForHeadToStop(IArGapControlBackground gapControl ,int periodMs , ITimeoutHelperFactory timeoutHelperFactory, int timeoutMs ,  CancellationToken cancellationToken)
        {
            try
            {
                // The first reading is the baseline. Each pass waits periodMs, checks the timeout,
                // reads again, and stops once a reading equals the one before it. For example,
                // readings 1.20, 1.05, 1.05 with periodMs 500 end after about 1000 ms.
                double oldPosition = gapControl.ReadGap().Value.InstrumentGap;
                double newPosition = 0;
                var exit = false;
                var timeoutHelper = timeoutHelperFactory.CreateNew(timeoutMs);
                do
                {
                    // Task.Delay throws when the token is cancelled, and the
                    // OperationCanceledException catch turns that into Cancelled.
                    await Task.Delay(periodMs, cancellationToken);
                    // Checked before reading, so at least one delay always passes. Once the helper
                    // has expired, the result is Timeout without a further reading.
                    if (timeoutHelper.TimeHasExpired())
                    {
                        return new WaitForHeadToStopResponse(ErrorCodes.WaitForHeadToStopErrorCodes.Timeout, "WaitForHeadToStop operation did not complete within the allocated time.");
                    }
                    newPosition = gapControl.ReadGap().Value.InstrumentGap;
                    // Exact double comparison: any change, however small, counts as still moving
                    // and becomes the new baseline.
                    if (newPosition != oldPosition)
                    {
                        oldPosition = newPosition;
                    }
                    else
                    {
                        exit = true; //instrument stopped moving 

                    }
                } while (!exit);

                return new WaitForHeadToStopResponse();
               
            }
            catch (TimeoutException ex)
            {
                return new WaitForHeadToStopResponse(ErrorCodes.WaitForHeadToStopErrorCodes.Timeout , $"{nameof(ex)}: {ex}");
            }
            catch (OperationCanceledException ex)
            {
                return new WaitForHeadToStopResponse(ErrorCodes.WaitForHeadToStopErrorCodes.Cancelled , $"{ex}");
            }
            catch (Exception ex)
            {
                // Failures of ReadGap land here as Exception with the exception text.
                return new WaitForHeadToStopResponse(ErrorCodes.WaitForHeadToStopErrorCodes.Exception, $"{ex}");
            }
        }
        /// <summary>
        /// It never lets an exception escape: each failure is stored as text and reported through
        /// the error event, which ends the waiting call with HandlerError.
        /// </summary>
        private void GapStateChangedHandler(object sender, ZeroGapEventArgs e)
        {
            try
            {
                // A sender that is not a zero gap handler is reported as a handler error, because
                // permission could not be granted through it.
                if (!(sender is IZeroGapHandler zeroGapHandler))
                {
                    _gapStateChangedHandlerErrorMessage = $"{nameof(sender)} is not an instance of {nameof(IZeroGapHandler)}";
                    _gapStateChangedHandlerErrorEvt.Set();
                    return;
                }

                // Completion sets the event and returns; states other than the two tested here are
                // ignored.
                if (e.GapState == GapStatus.ZeroingGapCompleted)
                {
                    _zeroGapCompletedEvt.Set();
                    return;
                }

                // Answers the permission prompt with true, so the routine goes on without waiting
                // for the user.
                if(e.GapState == GapStatus.WaitingForRaiseHeadPermission)
                {
                    zeroGapHandler.PromptRaiseHeadComplete(true);
                }
            }
            catch (Exception ex)
            {
                _gapStateChangedHandlerErrorMessage = $"{nameof(ex)}: {ex}";
                _gapStateChangedHandlerErrorEvt.Set();
            }
        }
    }
}
