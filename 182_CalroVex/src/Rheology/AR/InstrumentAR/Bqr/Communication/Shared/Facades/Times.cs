namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Facades
{
    /// <summary>
    /// The shared timing values of the link: the default timeout and polling delays, and one
    /// stopwatch that every timeout is measured against.
    /// </summary>
    public static class Times
    {
        public static class Milliseconds
        {
            public const int TimeoutInMilliSeconds = 5000;

            public const int DelayInMilliSeconds = 10;
        }

        public static class Microseconds
        {
            public const int DelayInMicroSeconds = 100;
        }

        public static class Stopwatch
        {
            private static readonly System.Diagnostics.Stopwatch Clock = System.Diagnostics.Stopwatch.StartNew();

            /// <summary>
            /// Milliseconds since the stopwatch started; it only moves forward.
            /// </summary>
            public static long CurrentMilliSeconds => Clock.ElapsedMilliseconds;
        }
    }
}
