/*
 * Declares one run-state enum that holds the state names of several instruments, and the contract
 * a real-time control uses to read procedure type, ramp type and scalar sets. In RunState, the
 * first eighteen members count up from zero (Unknown is 0, Closing is 17). Every later member
 * either aliases one of the earlier names or takes an explicit number of its own. For example,
 * Running is the same value as Run, which is 3. IRealTimeParameters pairs scalar view providers
 * with buckets and keys its visible and available variable lists by ProcedureType.
 */
using System;
using System.Collections.Generic;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Aliases share one number, so a switch cannot list both Run and Running as cases, and turning
    /// a value back into text yields only one of its names. Names that differ only in case are
    /// separate values: idle is 34, while Idle and IDLE are both 2. The same word can also mean
    /// different states: Stopped is Idle (2), STOPPED is End (5) and Stopping is PostTest (8).
    /// </summary>
    public enum RunState
    {
        Unknown,
        Offline,
        Idle,
        Run,
        Pause,
        End,
        Error,
        TimeOut,
        PostTest,
        PreTest,
        Setup,
        PerformPostProcess,
        Scanning,
        Purging,
        Heating,
        Undefined,
        Opening,
        Closing,
        // Names the Mercury instrument uses for the same states
        Running = Run,
        InProgress = Run,
        Stopped = Idle,
        Ready = Idle,
        Connected = Idle,
        Complete = End,
        Failed = Error,
        /// <summary>
        /// The explicit numbers from here on have gaps, and 19, 40, 41, 44 to 46, 57 and 60 have no
        /// name. Code should not treat the members as one dense range.
        /// </summary>
        UserCancelled = 18,
        Started = Run,
        InPreTest = PreTest,
        InPostTest = PostTest,
        Discarded = 20,
        SEGMENTRUNNING = Run,
        SEGMENTPAUSED = Pause,
        SEQUENCERUNNING = Run,
        // Names the scripting proxies use
        Paused = Pause,
        Disconnected = Offline,
        NoInstrument = 21,
        RunStateIdle = Idle,
        RunStateRunning = Run,
        RunStateUnloading = 22,
        RunStateDesigning = 23,
        Test = 24,
        Completing = 25,
        IdleFromSP = 26,
        RunningExternal = 27,
        TestRunning = 28,
        FindingMaster = 29,
        NoResultFile = 30,
        None = 31,
        NotStarted = 32,
        Pausing = 33,
        idle = 34,
        mapping = 35,
        overLoad = 36,
        rawData = 37,
        runningExp = 38,
        EndCondition = 39,
        MethodComplete = End,
        Stopping = PostTest,
        Preparing = PreTest,
        ExchangingData = PerformPostProcess,
        // Names the ARES TartUI uses
        RUNNING = Run,
        IDLE = Idle,
        PAUSED = Pause,
        STOPPED = End,
        Standby = Idle,
        TestInProgress = Run,
        Post_Test_Data_Processing = PerformPostProcess,
        Resetting = 42,
        Resuming = 43,
        Busy = Run,
        Inactive = Idle,
        Terminating = PerformPostProcess,
        Connect = 47,
        MaintenanceMode = 48,
        Off = 49,
        RUN_STATE_COMPLETE = 50,
        ReConnect = 51,
        Soak = 52,
        WorkOrder = 53,
        Recording = 54,
        Fault = 55,
        Hold = 56,
        Processing = PerformPostProcess,
        ResultsMode = 58,
        TimeSet = 59,
        // Names the AR instrument uses; Testing through Stopping and Sweeping through Analyzing
        // are the states the AR reports as a running procedure.
        Testing = Test,
        Normal = Idle,
        Wait = 61,
        Starting = 62,
        NotReady = 63,
        CancelingRun = 64,
        Sweeping = 65,
        Analyzing = 66,
        CalibratingPhase3 = 67,
        NotInitialized = 68,
        Holding = Hold,
    }

    /// <summary>
    /// Provides a way to get shared information between my parent and siblings
    /// </summary>
    public interface IRealTimeParameters : IInstrControlBase
    {
        /// <summary>
        /// ProcType is typed by ProcedureType, but RampType is a plain int with no enum tied to it.
        /// </summary>
        ProcedureType ProcType { get; }
        int RampType { get; }
        
        ScalarBucket ProcScalars(ProcedureType procType);
        ScalarBucket ProcScalars();
        ScalarBucket RealTimeScalars();
        List<Guid> GetVisibleVariables(ProcedureType procedureType);
        List<Guid> GetAvailableVariables(ProcedureType procedureType);
        void SetVisibleVariables(ProcedureType procedureType, List<Guid> variables);
        void Refresh();

        IScalarViewProvider RealTimeScalarProvider { get; }
        IScalarViewProvider LastPointScalarProvider { get; }
        IScalarViewProvider CurrentPointScalarProvider { get; }

        /// <summary>
        /// These buckets sit beside the three IScalarViewProvider members above, giving last-point
        /// and current-point data both as a provider and as a raw ScalarBucket.
        /// </summary>
        ScalarBucket LastPointBucket { get; }
        ScalarBucket CurrentPointBucket { get; }

        Dictionary<string, List<Guid>> GetParameterDictionary();
    }
}
