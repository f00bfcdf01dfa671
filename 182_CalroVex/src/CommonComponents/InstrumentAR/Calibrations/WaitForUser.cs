/*
 * Blocks a calibration thread until another thread signals it through three manual-reset events:
 * continue, cancel (abort) or stop. Continue, Cancel and Stop set those events. WaitToContinue and
 * WaitForTime clear them all before blocking, so signals sent before a wait starts are ignored.
 * Once disposed, both waits return UserAbort at once instead of blocking.
 */
using System;
using System.Threading;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
    public class WaitForUser : IDisposable
    {
        private readonly ManualResetEvent _continueEvent = new ManualResetEvent(false);
        private readonly ManualResetEvent _abortEvent = new ManualResetEvent(false);
        private readonly ManualResetEvent _stopEvent = new ManualResetEvent(false);
        private bool _alreadyDisposed;

        /// <summary>
        /// Each query polls its event with a zero timeout, so it reports the signal without
        /// blocking and without clearing it.
        /// </summary>
        public bool IsContinued => _continueEvent.WaitOne(0, false);
        public bool IsCanceled => _abortEvent.WaitOne(0, false);
        public bool IsStopped => _stopEvent.WaitOne(0, false);

        public ActualCommsError WaitToContinue()
        {
            if (_alreadyDisposed)
            {
                return ActualCommsError.UserAbort;
            }

            var returnVal = ActualCommsError.NoError;

            // Always reset the event, because we don't care about that command if we receive it after
            // we're already done sleeping.
            Reset();

            var events = new WaitHandle[] { _continueEvent, _abortEvent, _stopEvent };
            // WaitAny returns the index of the signalled handle. Index 0 is continue and gives
            // NoError, while abort (1) or stop (2) gives UserAbort. It waits with no timeout.
            if (WaitHandle.WaitAny(events) > 0)
            {
                returnVal = ActualCommsError.UserAbort;
            }

            return returnVal;
        }

        /// <summary>
        /// Works as a cancellable sleep of timeToWait milliseconds. Continue and Stop do not
        /// shorten it, and only Cancel does.
        /// </summary>
        public ActualCommsError WaitForTime(int timeToWait)
        {
            if (_alreadyDisposed)
            {
                return ActualCommsError.UserAbort;
            }

            var returnVal = ActualCommsError.NoError;

            // Always reset the event, because we don't care about that command if we receive it after
            // we're already done sleeping.
            Reset();

            var events = new WaitHandle[] { _abortEvent };
            // WaitAny returns 0 only when abort fires. A timeout returns WaitHandle.WaitTimeout,
            // and the result is NoError.
            if (WaitHandle.WaitAny(events, timeToWait) == 0)
            {
                returnVal = ActualCommsError.UserAbort;
            }

            return returnVal;
        }

        public void Continue()
        {
            if (_continueEvent != null)
            {
                _continueEvent.Set();
            }
        }

        /// <summary>
        /// Cancel does nothing once disposed, which avoids setting a closed event.
        /// </summary>
        public void Cancel()
        {
            if (_abortEvent != null && !_alreadyDisposed)
            {
                _abortEvent.Set();
            }
        }

        public void Stop()
        {
            if (_stopEvent != null)
            {
                _stopEvent.Set();
            }
        }

        public void Reset()
        {
            if (_continueEvent != null)
            {
                _continueEvent.Reset();
            }
            if (_abortEvent != null)
            {
                _abortEvent.Reset();
            }
            if (_stopEvent != null)
            {
                _stopEvent.Reset();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Safe to call more than once because of the _alreadyDisposed guard. The events are closed
        /// only on the Dispose path, never from a finalizer, though the flag is set either way.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                if (_continueEvent != null)
                {
                    _continueEvent.Close();
                }
                if (_abortEvent != null)
                {
                    _abortEvent.Close();
                }
                if (_stopEvent != null)
                {
                    _stopEvent.Close();
                }
            }

            _alreadyDisposed = true;
        }
    }
}
