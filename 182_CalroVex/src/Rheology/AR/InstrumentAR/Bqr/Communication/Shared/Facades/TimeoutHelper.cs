/*
 * Creates countdown deadlines measured on the shared Times stopwatch. Callers depend on
 * ITimeoutHelperFactory, and each helper fixes its expiry once, at construction. Later calls only
 * compare the current counter against that expiry.
 */
using System;
using System.Runtime.CompilerServices;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Facades
{
    public class TimeoutHelperFactory : ITimeoutHelperFactory
    {
        public ITimeoutHelper CreateNew(int timeoutMs)
        {
            return new TimeoutHelper(timeoutMs);
        }
    }

    public class TimeoutHelper : ITimeoutHelper
    {
        private readonly long startAt;

        private readonly long expireAt;


        public TimeoutHelper(int timeout)
        {
            // Zero is allowed and gives a helper that has already expired.
            if (timeout < 0)
            {
                throw new InvalidOperationException($"The timeout ({timeout}) cannot be negative");
            }

            startAt = Times.Stopwatch.CurrentMilliSeconds;

            // For example, a 500 ms timeout started at counter 1000 expires at 1500; at counter
            // 1200, GetRemainingTime returns 300.
            expireAt = startAt + timeout;
        }


        public int GetRemainingTime([CallerFilePath] string filePath = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNumber = 0)
        {
            var now = Times.Stopwatch.CurrentMilliSeconds;

            if (expireAt <= now)
            {
                return 0;
            }
            else
            {
                var remaining = expireAt - now;

                // Clamping keeps the cast to int from wrapping.
                if (remaining > int.MaxValue)
                {
                    return int.MaxValue;
                }
                else
                {
                    return (int)remaining;
                }
            }
        }

        public bool TimeHasExpired([CallerFilePath] string filePath = "", [CallerMemberName] string methodName = "", [CallerLineNumber] int lineNumber = 0)
        {
            // Expiry is derived from the remaining time, so the two methods always agree.
            var expired = GetRemainingTime(filePath, methodName, lineNumber) <= 0;

            return expired;
        }
    }
} 
