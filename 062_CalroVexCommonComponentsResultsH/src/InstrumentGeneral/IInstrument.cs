/*
 * Core contract for an instrument. It covers identity, online and run state, results, creating
 * experiments, and starting or stopping a test. It raises events for new results, run-state
 * changes and master changes.
 */
using System;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface IInstrument
    {
        event EventHandler<NewResultsEventArgs> NewResults;
        event EventHandler<RunStateEventArgs> RunStateChanged;
        event EventHandler<EventArgs> MasterChanged;

        IResultsFile Results { get; }
        InstrumentType InstrumentType { get; }
        string InstrumentTypeName { get; }
        string Name { get; }
        string SerialNumber { get; }
        string ConnectionPoint { get; }
        bool CanCreateExperiments { get; }
        IAppViewFactory AppViewFactory { get; }
        bool CanRun { get; }
        bool IsRunning { get; }
        bool IsOnline { get; }
        bool IsMaster { get; }
        UserLevels UserLevel { get; set; }
        RunState RunState { get; }
        bool IsBusy { get; set; }
        object GetUIRequest();

        IResultsFile CreateExperiment();
        void CloseConnection();
        bool RunTest(IAppDoc runDoc);
	    /// <summary>
	    /// stopOnError defaults to false. C# takes that default from the declared type at the call
	    /// site, so an implementation cannot change it for callers using the interface.
	    /// </summary>
	    bool StopTest(bool stopOnError = false);
		bool SingleInstanceOnly { get; }
	}
}
