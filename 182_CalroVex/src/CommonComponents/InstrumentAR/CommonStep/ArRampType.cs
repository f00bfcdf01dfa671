namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// AR ramp type ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum ArRampType
    {
        StressRelaxation = 0,
        FixedRateTime = 1,
        PowderShear = 2,
        Ra = 3,
        NoControl = 4,
        PowderCompressibilityStep = 5,
        PowderFlowStep = 6,
        PowderFlowability = 7,
        ProcedureConditioning = 8,
        ProcedureConditioningRepeat30 = 9,
    }
}
