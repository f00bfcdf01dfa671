using System;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// Class handling the timing for the used step.
    /// </summary>
    internal class StepTime
    {
        #region Properties

        /// <summary>
        /// Gets or sets the start time.
        /// </summary>
        public DateTime StartTime { get; set; }

        /// <summary>
        /// Gets or sets the duration for the timer.
        /// </summary>
        public double Duration { get; set; }

        /// <summary>
        /// Time left for the timer (in millisecond).
        /// </summary>
        public double TimeLeft { get { return Duration * 1000.0 - (DateTime.UtcNow - StartTime).TotalMilliseconds; } }

        /// <summary> 
        /// The amount of time that has passed since the timer was started, in milliseconds.
        /// </summary>
        public double TimeTaken { get { return (DateTime.UtcNow - StartTime).TotalMilliseconds; } }

        #endregion Properties

        #region ctor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="duration">Amount of time for the timer to run.</param>
        /// <param name="startTime">Start time for the timer.</param>
        public StepTime(double duration, DateTime startTime)
        {
            // Duration is in seconds while TimeLeft and TimeTaken are in milliseconds; for
            // example, a Duration of 2.5 started 1000 ms ago leaves 1500 ms.
            Duration = duration;
            // StartTime is compared against DateTime.UtcNow, so a local-time value passed here
            // would shift TimeLeft by the UTC offset.
            StartTime = startTime;
        }

        /// <summary>
        /// Constructor starting a timer with an immediate start.
        /// </summary>
        public StepTime()
        {
            // Duration stays 0 here, so TimeLeft is negative as soon as any time passes; only
            // TimeTaken is useful for a timer made this way.
            StartTime = DateTime.UtcNow;
        }

        #endregion ctor
    }
}
