namespace CalroVex.CommonComponents.ResultsHandler
{
    public interface IResultsZonePlottingDataHandlerFinder
    {
        /// <summary>
        /// Takes a zone and returns the IPlottingDataSource found for it; the enum below lists run
        /// states.
        /// </summary>
        IPlottingDataSource     FindPlottingSourceForZone           ( IResultsZone zone );
    }

    /// <summary>
    /// Many names share values: Done, Stopped, Halted, NoRunAssociated, NoOp, Complete, Finished
    /// and RunCompleted all equal Run (2); None, Procedure, NotRunning and NOT_RUNNING equal NotRun
    /// (0); RUNNING, running and RunningMainSequence equal Running (1). They compare equal and
    /// cannot be separate cases in one switch, and the default value 0 is NotRun.
    /// </summary>
    public enum RunningState
    {
        NotRun,
        Running,
        Run,
        NotApplicable,
        Done = Run,
        RUNNING = Running,
        NOT_RUNNING = NotRun,
        NotRunning = NotRun,
        Paused = 8,
        Hold = 9,
        InputNotRun = 10,
        RunningSingle = 11,
        ValidatePending = 12,
        ValidateStop = 13,
        Stopped = Run,
        Open = 15,
        running = Running,
        RunningMainSequence = Running,
        None = NotRun,
        Procedure = NotRun,
        NoRunAssociated = Run,
        NoOp = Run,
        Complete = Run,
        Finished = Run,
        RunCompleted = Run,
        Halted = Stopped,
        Idle = 16,
        Loaded = 19,
        Offline = 20,
    }
}
