namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Values are stored numerically, so existing members must keep their numbers. New members take
    /// the next free value rather than reusing one.
    /// </summary>
    public enum DSCCalibrationRampType
    {
        Undefined = 0,
        TZero = 1,
        HeatCapacity = 2,
        CellConstant = 3,
        TZeroData = 4,
        HeatCapacityData = 5,
        RevHeatCapacityData = 6,
        TemperatureData = 7,
        CellConstantData = 8,
        RevHeatCapacity = 9,
        T1 = 10,
        BaselineVerificationIsothermal = 11,
        BaselineVerificationRamp = 12,
        BaselineVerificationLinearityDeprecated = 13,
        BaselineVerificationRepeatability = 14,
        StabilityVerification = 15,
        BaselineVerificationNoise = 16,
        BaselineVerificationNoiseSummary = 17,
        TZeroMulti = 18,
        TZeroMultiData = 19,
        TemperatureMultiData = 20,
        CellConstantMultiData = 21,
        CellConstantMulti = 22,
        TemperatureMulti = 23,
        HeatCapacityMulti = 24,
        HeatCapacityMultiData = 25,
        RevHeatCapacityMulti = 26,
        RevHeatCapacityMultiData = 27,
        IsothermalKCellData = 28
    }
}
