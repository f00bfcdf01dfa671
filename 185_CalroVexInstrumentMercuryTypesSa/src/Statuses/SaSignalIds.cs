/*
 * Defines the int enums for SA calibration and mass-flow work: calibration method, point, process
 * and state, mass-flow states, sensor channels and weight-calibration states.
 */
namespace CalroVex.InstrumentMercuryTypesSa.Statuses
{
    public enum CalibrationMethodEnum : int
    {
        TempOnly = 0,
        VerifyOnly = 1
    }

    public enum CalibrationPointEnum : int
    {
        LowerWeight = 0,
        UpperWeight = 1
    }

    public enum CalibrationProcessEnum : int
    {
        Cal = 0,
        Ver = 1
    }

    public enum CalibrationStateEnum : int
    {
        Idle = 0,
        Starting = 1,
        Equilibrating = 2,
        Isothermal = 3,
        Measuring = 4,
        Done = 5,
        Stopped = 6,
        Failed = 7,
        // Names the SA service page uses for the same states
        ALLSTOP = Idle,
        STARTING = Starting,
        EQUILIBRATE = Equilibrating,
        ISOTHERMAL = Isothermal,
        MEASURING = Measuring,
        FINISH = Done,
        STOP = Stopped,
        ERROR = Failed
    }

    /// <summary>
    /// Done, Stopped and Failed are 6, 7 and 8 here but 5, 6 and 7 in CalibrationStateEnum, so a
    /// raw number must not be read through the other enum.
    /// </summary>
    public enum MassFlowStatesEnum : int
    {
        Idle = 0,
        Start = 1,
        Tare = 2,
        SetPoint = 3,
        Stabilize = 4,
        Measure = 5,
        Done = 6,
        Stopped = 7,
        Failed = 8,
        // Names the SA service page uses for the same states
        ALLSTOP = Idle,
        STARTING = Start,
        TARE = Tare,
        SETPOINT = SetPoint,
        STABILIZE = Stabilize,
        MEASURE = Measure,
        FINISH = Done,
        STOP = Stopped,
        ERROR = Failed
    }

    public enum SensorChannelEnum : int
    {
        WetLine = 0,
        DryLine = 1,
        Balance = 2
    }

    /// <summary>
    /// Failed sits at 1 here, right after Idle, rather than last as in the two state enums above.
    /// </summary>
    public enum WeightCalStateEnum : int
    {
        Idle = 0,
        Failed = 1,
        UserLoad = 2,
        Load = 3,
        Stabilize = 4,
        ReadWeight = 5,
        Unload = 6,
        Verify = 7
    }
}
