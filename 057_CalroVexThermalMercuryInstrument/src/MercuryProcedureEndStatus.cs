/*
 * Records how a procedure ended, split by phase. User stops and errors take 2 and 3 in the test, 5
 * and 6 in the pre-test, and 7 and 8 in the post-test; 0 means still running and 4 means not run.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryProcedureEndStatus
    {
        Running = 0,
        Complete = 1,
        UserStoppedInTest = 2,
        ErrorInTest = 3,
        NotRun = 4,
        UserStoppedInPreTest = 5,
        ErrorInPreTest = 6,
        UserStoppedInPostTest = 7,
        ErrorInPostTest = 8,
        // Names other parts use for the same end statuses
        Completed = Complete,
        Finished = Complete,
        Error_in_Test = ErrorInTest,
        Error_in_Pretest = ErrorInPreTest,
        Error_in_Posttest = ErrorInPostTest,
        User_stopped_in_Test = UserStoppedInTest,
        User_stopped_in_Pretest = UserStoppedInPreTest,
        User_stopped_in_Posttest = UserStoppedInPostTest,
        PretestError = ErrorInPreTest,
        PretestUserStopped = UserStoppedInPreTest,
        EndedInError = ErrorInTest,
        Terminated = ErrorInPreTest,
        NotSuspended = ErrorInPostTest,
        UserStopped = UserStoppedInTest,
        Stopped = UserStoppedInPreTest,
        UserTerminated = UserStoppedInPostTest,
        /// <summary>
        /// An unset end status reads as NotRun, which is 4, not as the default 0, which is Running.
        /// </summary>
        RQ_PES_UNSET = NotRun,
        Missing = NotRun,
        ErrorInPrimary = ErrorInTest,
        // Errors in the test-specific phases
        ErrorInAbnormal = 9,
        ErrorInIsoInject = 10,
        ErrorInSample = 11,
    }
}
