/*
 * Tracks where a procedure run is: Idle 0, PreTest 1, Test 2 and PostTest 3, with many aliases on
 * those four. The other states take 6, 7, 11, 12, 16 to 18, 20 and 23.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryProcedureRunStatus
    {
        Idle = 0,
        PreTest = 1,
        Test = 2,
        PostTest = 3,
        Running = Test,
        ProcedureStatusRunning = Test,
        Stopped = 6,
        NotRunning = 7,
        RQ_PRS_IDLE_BUSY = PreTest,
        /// <summary>
        /// Completed and Done share the value 3 of PostTest, so a run still in its post-test phase
        /// already equals Completed.
        /// </summary>
        Completed = PostTest,
        Done = PostTest,
        Encoded = 11,
        None = 12,
        RQ_PRS_BUSY = Test,
        RQ_PRS_IDLE = Idle,
        RQ_PRS_IDLE_BUSY_DE_BUSY = PostTest,
        ePSIdle = Idle,
        DryAir = 16,
        EditingProcedure = 17,
        Holding = 18,
        InProgress = Test,
        MERCURY_PROCEDURE_NO_RUN = 20,
        PostTestRunning = PostTest,
        Posttest = PostTest,
        PreTestRunning = PreTest,
        Pretest = PreTest,
        ProcedureStatusIdle = Idle,
        ProcedureStatusPostTest = PostTest,
        ProcedureStatusPreTest = PreTest,
        Standby = 23,
    }
}
