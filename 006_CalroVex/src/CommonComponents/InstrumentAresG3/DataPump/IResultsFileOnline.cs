/*
 * Contract for switching results collection online and offline, exposing paired zone, point-count
 * and record counters along with flags that govern data handling.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.CommonComponents.InstrumentAresG3.DataPump
{
    public interface IResultsFileOnline
    {
        /// <summary>
        /// The stopwatch comes as a Task, so it may only become available after SetOnline returns.
        /// </summary>
        void SetOnline(bool experimentIsStartingNow, Task<Stopwatch> localExperimentExecutionTimeStopwatchPromise);

        void SetOffline();

        bool DataWipeFlag { get; set; }

        bool IsOnline { get; }

        TartValue Zone0 { get; }

        TartValue Zone1 { get; }

        int PgIndex { get; }

        bool SupressData { get; set; }

        bool UnprocessedData { get; set; }

        TartValue PointCount0 { get; }

        TartValue PointCount1 { get; }

        int DataZoneCount { get; }

        long DataProcessed { get; }

        TartValue Records0 { get; }

        int LastPoint0 { get; }

        IResultsFile Results { get; }

        bool DataCalcEnabled { get; set; }

        bool TickleEndState();

        bool HandleResultsDocNaming();
    }
}
