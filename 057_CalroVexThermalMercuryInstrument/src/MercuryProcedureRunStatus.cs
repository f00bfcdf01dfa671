namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Idle is 0. The phases run PreTest, Test, PostTest in ascending value.
    /// </summary>
    public enum MercuryProcedureRunStatus
    {
        Idle = 0,
        PreTest = 1,
        Test = 2,
        PostTest = 3,
        Running = 4,
        ProcedureStatusRunning = 5,
        Stopped = 6,
        NotRunning = 7,
        RQ_PRS_IDLE_BUSY = 8,
        Completed = 9,
        Done = 10,
        Encoded = 11,
        None = 12,
        RQ_PRS_BUSY = 13,
        RQ_PRS_IDLE = Idle,
        RQ_PRS_IDLE_BUSY_DE_BUSY = 15,
        ePSIdle = Idle,
        DryAir = 16,
        EditingProcedure = 17,
        Holding = 18,
        InProgress = 19,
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
