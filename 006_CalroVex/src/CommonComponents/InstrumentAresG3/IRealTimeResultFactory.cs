using System;
using CalroVex.CommonComponents.General;

using CalroVex.Rheology.ARES.TartDBWrapperG3;

using CalroVex.ISLCode;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAresG3.DataPump;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;


namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Interface provides access to the RealTimeResultFactory.
    /// </summary>
    ///<remarks>
    /// The RealtimeResultFactory accumulates all process data, calculates derived quantities,
    /// from the base process data. Stores them in an IResultsFile and provides access to the
    /// generated result file. In addition this interface hides the specific implementation
    /// of RealTimeResultFactory which is different depending on the instrument implementation.
    ///</remarks>
    public interface IRealTimeResultFactory
    {
        /// <summary>
        /// Tart value indictating Pregram Level Index.
        /// </summary>
        TartValue CurrPgInd { get; }
        
        /// <summary>
        /// DataCalcEnabled controls derived-quantity calculation separately from EnableDataHandler,
        /// which switches on data handling as a whole.
        /// </summary>
        bool DataCalcEnabled { get; set; }

        /// <summary>
        /// True if the RealTimeResultFactory is initialized.
        /// </summary>
        bool IsInitialized { get; }

        /// <summary>
        /// Get the IResultsFile the results file to which the current process data should be written.
        /// </summary>
        IResultsFile Results { get; }

        /// <summary>
        /// Set the <see cref="IResultsFile"/>
        /// </summary>
        IResultsFile ResultsTarget { get; set; }

        /// <summary>
        /// Returns an instance of the class object that implements the IResultsFileOnline interface.
        /// </summary>
        IResultsFileOnline ResultsFileOnline { get; }

        /// <summary>
        /// The event fires each time the ResultsFactory receives a point of data. Enables UI elements to updated
        /// analysis results in realtime.
        /// </summary>
        event EventHandler<NewOnlineResultsEventArgs> NewOnlineResults;
        /// <summary>
        /// The handler type for this event is declared on RealTimeResultFactoryAresG3, so
        /// subscribers depend on that class as well as on this interface.
        /// </summary>
        event RealTimeResultFactoryAresG3.ZoneAdded OnZoneAdded;

        /// <summary>
        /// Get the last relative point number
        /// </summary>
        int LastPoint { get; }

        /// <summary>
        /// ZoneCount counts zones added so far, as signalled through OnZoneAdded. DataZoneCount is
        /// the number of zones expected. Comparing the two shows progress through the zones.
        /// </summary>
        int ZoneCount { get; }

        /// <summary>
        /// Get the last relative test number
        /// </summary>
        int LastTest { get; }

        /// <summary>
        /// Get the total number of points found in the results file.
        /// </summary>
        /// <remarks>
        /// This number should be equal to the total number of points the procedure 
        /// is expected to generate.
        /// </remarks>
        int PointCount { get; }

        /// <summary>
        /// True while a test is running on the instrument.
        /// </summary>
        bool IsTestRunning { get; }

        /// <summary>
        /// Get the total number of zones expected in the results file.
        /// </summary>
        int DataZoneCount { get; }

        /// <summary>
        /// Get a count of how many data log records have been received.
        /// </summary>
        long DataProcessed { get; }

        /// <summary>
        /// Get or set the IInstrumentPointData instance.
        /// </summary>
        IInstrumentPointData PointDataSink { get; set; }

        /// <summary>
        /// Set enable for data handling.
        /// </summary>
        void EnableDataHandler();

        /// <summary>
        /// Transfer Results to the target IResultsFileOnline.
        /// </summary>
        /// <param name="rfTranser">Transfer target.</param>
        /// <returns>True if success.</returns>
        bool TransferResults(IResultsFileOnline rfTranser);
    }

}
