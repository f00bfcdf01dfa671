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
    }
}
