namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// ToolpathRampType ids (values of our own choosing).
    /// </summary>
    public enum ToolpathRampType
    {
        AutoLinear = 0,
        ExtenStrRelax = 1,
        OscillatorySawtooth = 2,
        OscillatorySinusoidal = 3,
        Rotator = 4,
        AutoShear = 5,
        AutoCompression = 6,
    }
}
