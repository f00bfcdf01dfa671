/*
 * Tracks a deadline that starts when the helper is built, reading the clock from an injected time
 * provider, and reports either the milliseconds left or whether the deadline has passed. The value
 * FOREVER (-1) turns the deadline off. GetRemainingTime throws a TimeoutException that names the
 * caller's file, method and line once the limit is reached, while TimeHasExpired only returns a
 * bool.
 */
using System;
using System.Runtime.CompilerServices;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    public sealed class TimeoutHelper : ITimeoutHelper
    {
        public const int FOREVER = -1;
        private readonly int _timeoutMs;
        private readonly ITimeProvider _timeProvider;
        private readonly DateTime _start;

        public TimeoutHelper(int timeoutMs, ITimeProvider timeProvider)
        {
            _timeoutMs = ThrowIfInvalid(timeoutMs, "timeoutMs");
            _timeProvider = timeProvider.ThrowIfNull<ITimeProvider>(nameof(timeProvider));
            // The start time and every later reading are converted to UTC, so the elapsed-time
            // subtraction compares like with like.
            _start = _timeProvider.Now.ToUniversalTime();
        }

        public int GetRemainingTime(
            [CallerFilePath] string filePath = "",
            [CallerMemberName] string methodName = "",
            [CallerLineNumber] int lineNumber = 0)
        {
            if (_timeoutMs == FOREVER)
            {
                return FOREVER;
            }
            // The cast drops fractional milliseconds. For example, with a 500 ms limit and 120 ms
            // elapsed, the method returns 380. At 500 ms elapsed, it throws.
            int elapsed = (int)(_timeProvider.Now.ToUniversalTime() - _start).TotalMilliseconds;
            if (elapsed >= _timeoutMs)
            {
                throw new TimeoutException($"Timeout occured in file: '{filePath}', method: '{methodName}()', line number {lineNumber}.");
            }
            return (_timeoutMs - elapsed);
        }

        public bool TimeHasExpired(
            [CallerFilePath] string filePath = "",
            [CallerMemberName] string methodName = "",
            [CallerLineNumber] int lineNumber = 0)
        {
            if (_timeoutMs == FOREVER)
            {
                return false;
            }
            int elapsed = (int)(_timeProvider.Now.ToUniversalTime() - _start).TotalMilliseconds;
            return (elapsed >= _timeoutMs);
        }

        public static int ThrowIfInvalid(int timeoutMs, string paramerterName)
        {
            // Zero and all negative values other than -1 are rejected.
            if ((timeoutMs < 1) && (timeoutMs != FOREVER))
            {
                throw new ArgumentOutOfRangeException(paramerterName, $"Must be > 0 or equal to {nameof(FOREVER)} (AKA {FOREVER}), was set to {timeoutMs}.");
            }
            return timeoutMs;
        }
    }
}
