using System;

using CalroVex.CommonComponents.ResultsHandler;


namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
	/// <summary>
	/// This interface is provided to control the behavior of local and remote
	/// test execution.
	/// </summary>
	public interface IInstrumentRunExtended
	{
	    /// <summary>
	    /// On false, CheckCanRun returns its reason in message. atRunStart marks the check made at
	    /// run start.
	    /// </summary>
	    event EventHandler<StepRunEventArgs> StepRunStarted;
        bool CheckCanRun(IResultsFile testDefinition, bool atRunStart, out string message);
        bool IsProcedureInstrumentTypeValid(InstrumentType instrumentType);
        IRunnableProc GetRunnableProcedure(IProcedure step);
        /// <summary>
        /// RemoteRunStarted and RemoteRunEnded bracket a remote run.
        /// </summary>
        void RemoteRunStarted();
        void RemoteRunEnded();
    }
}
