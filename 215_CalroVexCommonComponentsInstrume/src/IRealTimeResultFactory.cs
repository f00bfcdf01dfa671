using System;
using System.Windows.Forms;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.InstrumentAresG2.DataPump;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Builds and hands out results while a test runs.
    /// </summary>
    public interface IRealTimeResultFactory
    {

        /// <summary>
        /// Current page index, read from the instrument.
        /// </summary>
        TartValue CurrPgInd { get; }

        /// <summary>
        /// Turns live data calculation on or off.
        /// </summary>
        bool DataCalcEnabled { get; set; }

        // having two works like a poor mans implementation of shadow input buffer

        IResultsFile Results { get; }

        /// <summary>
        /// Second results file that data is copied into, working beside Results.
        /// </summary>
        IResultsFile ResultsTarget { get; set; }

        /// <summary>
        /// Online view of the results for live consumers.
        /// </summary>
        IResultsFileOnline ResultsFileOnline { get; }

        /// <summary>
        /// Raised as new live results arrive.
        /// </summary>
        event EventHandler<NewOnlineResultsEventArgs> NewOnlineResults;

        /// <summary>
        /// Raised when a new zone starts.
        /// </summary>
        event RealTimeResultFactoryAresG2.ZoneAdded OnZoneAdded;

        /// <summary>
        /// Index counters of the last point, zone and test.
        /// </summary>
        int LastPoint { get; }

        /// <summary>
        /// Index of the last zone.
        /// </summary>
        int LastZone { get; }

        /// <summary>
        /// Index of the last test.
        /// </summary>
        int LastTest { get; }

        /// <summary>
        /// Total points collected.
        /// </summary>
        int PointCount { get; }

        /// <summary>
        /// Receives point data; may be swapped out by the caller.
        /// </summary>
        IInstrumentPointData PointDataSink { get; set; }

        /// <summary>
        /// Starts the data handler once the sink and targets are set.
        /// </summary>
        void EnableDataHandler();

        // test for Max-n-Warn functionality needed by impair wrt EMS point insertion

        bool QueryMaxPointsExceeded { get; }

        // returns True if special handled required by (prev calling) upper level instr
        //           False if call is to be passed to (next calling) lower level instr

        bool HandleScriptEvent(int id, EvtSeverity sev, string errStr);

        // sliding window transfer support method

        bool TransferResults(IResultsFileOnline rfTranser);

    }
}
