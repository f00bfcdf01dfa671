namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Undefined is 0, so a ramp type that was never set is distinguishable from a real ramp.
    /// </summary>
    public enum FlowRampType
    {
        Undefined = 0,
        Ramp = 1,
        TemperatureRamp = 2,
        Sweep = 3,
        MotorTqCal = 4,
        MotorTqChk = 5,
        MotorFricChk = 6,
        PeakHold = 7,
        BearingTest = 8,
        RampLoop = 9,
        Simple_Shear_Rate_Ramp = 10,
        Simple_Stress_Ramp = 11,
        Soak = 12,
        Steady = 13,
        TorsionalExtensional = 14,
        TorsionalExtensionalNewton = 15,
        UFSU = 16,
        FlowRamp = 17,
        FlowSweep = 18,
        HenckyStrain = 19,
        MotFricChk = 20,
        MotTorqueCal = 21,
        MotTorqueChk = 22,
        RATE = 23,
        RateRamp = 24,
        TorsionalNormal = 25,
        Transient = 26,
        AmplitudeSweep = 27,
        Flow = 28,
        FlowAmp = 29,
        RateSweep = 30,
        TempRamp = 31,
        TimeRamp = 32,
    }
}
