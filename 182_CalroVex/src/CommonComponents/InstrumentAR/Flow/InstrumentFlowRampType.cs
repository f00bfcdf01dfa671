namespace CalroVex.CommonComponents.InstrumentAR.Flow
{
    /// <summary>
    /// InstrumentFlowRampType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum InstrumentFlowRampType
    {
        RampLinear = 0,
        RampTime = 1,
        RampLogarithmic = 2,
        RampLinearPassthrough = 3,
        PerturbationTime = 4,
    }
}
