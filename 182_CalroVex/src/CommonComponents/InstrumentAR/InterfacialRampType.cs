namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// InterfacialRampType ids used by the AR instrument code (values of our own choosing).
    /// </summary>
    public enum InterfacialRampType
    {
        Step = 0,
        Flow = 1,
        OscillationAmplitudeSweep = 2,
        Ramp = 3,
        OscillatoryContinuousRamp = 4,
        OscillationStrainSweep = 5,
        Temperature = 6,
        Arrhenius = 7,
        ArbitraryWave = 8,
    }
}
