using System;

namespace CalroVex.CommonComponents.General
{
	public class TimeProvider : ITimeProvider
    {
		/// <summary>
		/// Time in the local time zone.
		/// </summary>
		public DateTime Now
		{
			get { return DateTime.Now; }
		}

		/// <summary>
		/// Time in UTC.
		/// </summary>
		public DateTime UtcNow
		{
			get { return DateTime.UtcNow; }
		}

        /// <summary>
        /// Current local time in milliseconds.
        /// </summary>
        public long MilliSeconds
        {
            get { return (DateTime.Now.Ticks/TimeSpan.TicksPerMillisecond);  }
        }
    }
}
