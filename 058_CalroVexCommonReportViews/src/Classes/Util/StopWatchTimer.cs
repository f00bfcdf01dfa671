/*
 * Stopwatch exposed through IStopWatch, with elapsed time given in seconds; the explicit interface
 * members call the inherited Stopwatch methods.
 */
using System.Diagnostics;

namespace CalroVex.Common.ReportViews.Classes.Util
{
    using CalroVex.Common.PublicInterfaces.Core.Interfaces;

    class StopWatchTimer : Stopwatch, IStopWatch
    {
        public double ElapsedTime => Elapsed.TotalSeconds;

        void IStopWatch.Start() => Start();

        void IStopWatch.Restart() => Restart();

        void IStopWatch.Stop() => Stop();
    }
}
