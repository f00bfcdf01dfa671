namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Running is 0, so an uninitialised value reads as Running.
    /// </summary>
    public enum MercuryProcedureEndStatus
    {
        Running = 0,
        Complete = 1,
        /// <summary>
        /// The stop and error states come in pairs for each phase: Test is 2 and 3, PreTest 5 and
        /// 6, PostTest 7 and 8.
        /// </summary>
        UserStoppedInTest = 2,
        ErrorInTest = 3,
        NotRun = 4,
        UserStoppedInPreTest = 5,
        ErrorInPreTest = 6,
        UserStoppedInPostTest = 7,
        ErrorInPostTest = 8,
    }
}
