/*
 * Enumerations for motor command modes, report sections, and transducer modes and ranges, numbered
 * by position unless a value is given.
 */
namespace CalroVex.Common.RenmeDor.PyThunk
{
    /// <summary>
    /// Invalid is -1, so Idle is 0 and counting on gives WaveForm 20; the explicit values from
    /// CustomWave = 21 continue that run without gaps.
    /// </summary>
    public enum MotorCmdMode
    {
        Invalid = -1,
        Idle,
        Off,
        SteadyRate,
        Creep,
        StepStrain,
        SineStrain,
        SineStress,
        GotoPosn,
        Wave,
        Error,
        Pending,
        ConstDispl,
        ConstRate,
        ConstTorque,
        None,
        OscDispl,
        OscTorque,
        Stop,
        TranDispl,
        Unknown,
        WaveForm,
        CustomWave = 21,
        EMStop = 22,
        GotoPosition = 23,
        OscStrain = 24,
        OscStress = 25,
        StepPosition = 26,
        StepRate = 27,
        StepStress = 28,
    }

    public enum ReportToken
    {
        None,
        Procedure,
        Sample,
        Geometry,
        Graph,
        Overlay,
        Analysis
    }

    public enum TransducerMode
    {
        NormalFRT,
        NormalSpring,
        TorqueFRT,
        TorqueSpring,
        Auto = 4,
        Precision = 5,
        Shock = 6,
        Standard = 7,
    }

    public enum TransducerRange
    {
        High,
        Mid,
        Low,
        LowTorque,
        HighTorque,
        /// <summary>
        /// Hi (5) and Lo (6) are separate values, not aliases of High (0) and Low (2).
        /// </summary>
        Hi = 5,
        Lo = 6,
    }
}
