using System;
using System.Runtime.CompilerServices;
using System.Threading;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// Measures remaining time against a start fixed at construction through the injected time
	/// provider, which lets tests control the clock.
	/// </summary>
	public sealed class TimeoutHelper : ITimeoutHelper
	{
		public const int MILLISECONDS_PER_SECOND = 1000;
		public const int SECONDS_PER_MINUTE = 60;
		public const int MINUTES_PER_HOUR = 60;
		public const int HOURS_PER_DAY = 24;
		public const int DAYS_PER_WEEK = 7;
		public const int FOREVER = -1;

		private readonly int _timeoutMs;
		private readonly ITimeProvider _timeProvider;

		/// <summary>
		/// These rules are enforced to ensure that the message match up on
		/// device, DCOM/Service, client, and client wrapper.
		/// An exception is thrown if any if these are not met.
		/// Valid Values: 
		///     (FOREVER is a special mode where the service just waits forever)
		///     FOREVER 
		///     timeoutMs > 0
		/// </summary>
		/// <param name="timeoutMs"></param>
		public TimeoutHelper(int timeoutMs, ITimeProvider timeProvider)
		{
			_timeoutMs = ThrowIfInvalid(timeoutMs, "timeoutMs");
			_timeProvider = timeProvider.ThrowIfNull("timeProvider");
			// The start is taken once, so all later checks measure from construction, not from
			// first use.
			_start = _timeProvider.Now.ToUniversalTime();
		}

		private readonly DateTime _start;

		#region ITimeoutHelper Members

		/// <summary>
		/// Return the time remaining.  If the -1, that means forever.
		/// Throw a timeout exception if the time is passed and we are still waiting.
		/// </summary>
		/// <returns></returns>
		public int GetRemainingTime([CallerFilePath]string filePath = "", [CallerMemberName]string methodName = "", [CallerLineNumber]int lineNumber = 0)
		{
			if (_timeoutMs == FOREVER)
				return _timeoutMs;

			var elapsed = _timeProvider.Now.ToUniversalTime() - _start;
			// Truncated to whole milliseconds; the cast overflows after about 24 days of elapsed
			// time.
			int elapsedMs = (int)elapsed.TotalMilliseconds;

			// Reaching the limit exactly counts as expired, so a positive return is always at
			// least 1.
			if (elapsedMs >= _timeoutMs)
				throw new TimeoutException(string.Format("Timeout occured in file: '{0}', method: '{1}()', line number {2}.", filePath, methodName, lineNumber));

			return _timeoutMs - elapsedMs;
		}

		/// <summary>
		/// Return the time remaining.  If the -1, that means forever.
		/// Throw a timeout exception if the time is passed and we are still waiting.
		/// </summary>
		/// <returns></returns>
		public int GetRemainingTime(CancellationToken cancellationToken, [CallerFilePath]string filePath = "", [CallerMemberName]string methodName = "", [CallerLineNumber]int lineNumber = 0)
		{
			// Cancellation is checked before the timeout, so a cancelled token wins even after
			// expiry.
			cancellationToken.ThrowIfCancellationRequested();
			return GetRemainingTime(filePath, methodName, lineNumber);
		}

		/// <summary>
		/// Non-throwing form of the same test; the caller attributes go unused here.
		/// </summary>
		public bool TimeHasExpired([CallerFilePath]string filePath = "", [CallerMemberName]string methodName = "", [CallerLineNumber]int lineNumber = 0)
		{
			if (_timeoutMs == FOREVER)
				return false;

			var elapsed = _timeProvider.Now.ToUniversalTime() - _start;
			int elapsedMs = (int)elapsed.TotalMilliseconds;

			return elapsedMs >= _timeoutMs;
		}

		public static int ThrowIfInvalid(int timeoutMs, string paramerterName)
		{
			// Zero and negatives other than FOREVER are rejected; for example 0 and -2 throw, -1
			// and 1 pass.
			if (timeoutMs < 1 && timeoutMs != FOREVER)
				throw new ArgumentOutOfRangeException(paramerterName, string.Format("Must be > 0 or equal to {0} (AKA {1}), was set to {2}.", "FOREVER", FOREVER, timeoutMs));

			return timeoutMs;
		}

		#endregion
	}

	/// <summary>
	/// Hands every helper the same time provider so all timeouts share one clock.
	/// </summary>
	public sealed class TimeoutHelperFactory : ITimeoutHelperFactory
	{
		private readonly ITimeProvider _timeProvider;

		public TimeoutHelperFactory(ITimeProvider timeProvider)
		{
			_timeProvider = timeProvider.ThrowIfNull("timeProvider");
		}

		#region ITimeoutHelperFactory Members

		public ITimeoutHelper CreateNew(int timeoutMs)
		{
			return new TimeoutHelper(timeoutMs, _timeProvider);
		}

		#endregion
	}
}
