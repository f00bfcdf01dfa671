/*
 * Numbers the life-cycle status of a test from 0 to 76. The first seven members are the core
 * states, and the rest add further statuses, six of which are second names for earlier ones.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryTestStatus : int
    {
        Design = 0,           // Currently being edited, not ready for running
        Scheduled = 1,        // Ready for running, but not running yet
        Running = 2,           // Start was executed, but still need completion and/ restart
        Incomplete = 3,           // Data saved, but ended short of completion
        /// <summary>
        /// Completed 4, Complete 10, Done 23, STATE_COMPLETE 65 and TestCompletionStatusSuccessful
        /// 71 are distinct values, so a check for a finished test matches only the one it names.
        /// </summary>
        Completed = 4,        // Ended successfully
        History = 5,          // A calc test - no executable data
        /// <summary>
        /// The default of an unassigned field is Design (0), not None (6).
        /// </summary>
        None = 6,           // Default value of MTD
		CalibrationSetup = 7,
		Queued = 8,
        Locked = 9,
        Complete = 10,
        RunQueue = 11,
        TemplateMode = 12,
        Idle = 13,
        DesignView = 14,
        PENDING = 15,
        TestPending = 16,
        DesignQueue = 17,
        LOADED = 18,
        Validating = 19,
        Aborted = 20,
        Created = 21,
        Designed = 22,
        Done = 23,
        InProgress = 24,
        Preparing = 25,
        /// <summary>
        /// RUNNING is Running (2), while TestInProgress 45, STATE_RUNNING 66 and TEST_RUNNING 69
        /// are separate values.
        /// </summary>
        RUNNING = Running,
        /// <summary>
        /// Started takes 26 because the alias above it uses no new number.
        /// </summary>
        Started = 26,
        Success = 27,
        Aborting = 28,
        AutoCalibration = 29,
        DELETED = 30,
        ERROR = 31,
        EXECUTING = 32,
        Loaded = LOADED,
        NoAction = 33,
        NotStarted = 34,
        Open = 35,
        QueuedForExecution = 36,
        QueuedForValidation = 37,
        Ready = 38,
        ReadyToRun = 39,
        ReadyToStart = 40,
        StatusUnknown = 41,
        Step = 42,
        Stopped = 43,
        TEST_DESIGN = 44,
        TEST_PENDING = TestPending,
        TestInProgress = 45,
        ActiveQueue = 46,
        CTE = 47,
        Calibration = 48,
        Canceled = 49,
        Configuring = 50,
        Current = 51,
        DONE = Done,
        Design_Error = 52,
        Empty = 53,
        /// <summary>
        /// Executing, Pending, Loaded, DONE and TEST_PENDING are likewise second names for earlier
        /// values.
        /// </summary>
        Executing = EXECUTING,
        Invalid = 54,
        MERCURYTS_WAITING = 55,
        MercuryTestStatus_Ready = 56,
        NotRun = 57,
        Partial = 58,
        Passed = 59,
        Pending = PENDING,
        PushToTop = 60,
        RUNFILE = 61,
        RUNNINGCAL = 62,
        ReadyPrepInst = 63,
        Run = 64,
        STATE_COMPLETE = 65,
        STATE_RUNNING = 66,
        Scheduling = 67,
        StatusWaiting = 68,
        TEST_RUNNING = 69,
        Test = 70,
        TestCompletionStatusSuccessful = 71,
        TestRunSingle = 72,
        TestStateNone = 73,
        Unknown = 74,
        Virtual = 75,
        PostProcessed = 76,
    }
}
