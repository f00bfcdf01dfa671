namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// TransientRampType ids (values of our own choosing).
    /// </summary>
    public enum TransientRampType
    {
        StressGrowth = 0,
        TemperatureRampIsostrain = 1,
        TemperatureRampIsostress = 2,
        ExtensionalStressGrowth = 3,
        ArbitraryWave = 4,
        ConstantStrain = 5,
        ConstantStress = 6,
    }
}
