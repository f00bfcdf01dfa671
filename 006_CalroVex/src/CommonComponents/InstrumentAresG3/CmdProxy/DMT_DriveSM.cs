/*
 * Groups the enums for a drive command interface: integer and float slot indexes, internal
 * definition numbers, and the drive states.
 */
namespace CalroVex.CommonComponents.InstrumentAresG3.CmdProxy
{
    public enum PyDriveInt
    {
        State = 0,
        Spin = 1,
        FuncId = 2,
        TestType = 3,
        TickCnt = 4,
    }

    public enum PyDriveFlt
    {
        WaitTime = 0,
        TempCmd = 1,
        TempRamp = 2,
        RampTime = 3,
        FreqCmd = 4,
        DisplCmd = 5,
    }

    internal enum PyDriveDef
    {
        Jump = 2510,
        Spin = 2521,
        /// <summary>
        /// Each float entry here equals 2540 plus its matching PyDriveFlt value, e.g. DisplCmd is
        /// 2540 + 5 = 2545.
        /// </summary>
        WaitTime = 2540,
        TempCmd = 2541,
        TempRamp = 2542,
        RampTime = 2543,
        FreqCmd = 2544,
        DisplCmd = 2545
    }

    public enum PyDriveState
    {
        Unknown = -1,
        NotInit = 0,
        Idle = 1,
        IdleSpin = 2,
        NotIdle = 3,
        Error = 4
    }
}
