namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Every member has an explicit value except Last.
    /// </summary>
    public enum MercuryProcedureType
    {
        NotATemplate = 0,
        StandardCustom = 1,
        StandardCellConditioning = 2,
        StandardCyclic = 3,
        StandardHeatCoolHeat = 4,
        StandardIsothermal = 5,
        StandardRamp = 6,
        StandardVerifyTemperature = 7,
        StandardVerifyCellConstant = 8,
        StandardVerifyHeatFlow = 9,
        CalibrationTzero = 10,
        CalibrationT1 = 11,
        CalibrationTemperature = 12,
        CalibrationCellConstant = 13,
        CalibrationStdHeatCapacity = 14,
        CalibrationRevHeatCapacity = 15,
        ModulatedCustom = 16,
        ModulatedConventional = 17,
        ModulatedHeatOnly = 18,
        ModulatedQuasiIsothermal = 19,
        MfgBaselineCycle = 20,
        CalibrationWeightCalibration = 21,
        CalibrationHeatFlow = 22,
        CalibrationDeltaTBaseline = 23,

        ModulatedHiRes = 24,

        ModulatedTGConventional = 25,
        ModulatedTGQuasiIsothermal = 26,

        HiResConstantReactionRate = 27,
        HiResDynamic = 28,

        StandardCyclic2 = 29,
        StandardRamp2 = 30,

        MfgStabilization = 31,
        StandardHeatHold = 32,
        StandardStepwiseIsothermal = 33,

        ModulatedStandard = 34,

        StandardTGRamp = 35,
        StandardDTAVerify = 36,
        StandardVerifyCurie = 37,
        CalibrationCurie = 38,
        CalibrationMagnet = 39,
        Empty = 40,
        BulbCheck = 41,
        CalibrationTgaDta = 42,
        SdtModulatedHiRes = 43,

        Buoyancy = 44,
        TempRamp = 45,
        ForceRamp = 46,
        StrainRamp = 47,
        StressRamp = 48,
        IsoStrainTempRamp = 49,
        StressCreep = 50,
        ForceCreep = 51,
        StressRelaxation = 52,
        Modulated = 53,
        Dynamic = 54,
        Creep = 55,
        MfgMotorCycle = 56,
        ProbeMotion = 57,
        ProbeShuttleMotion = 58,
        FurnaceMotion = 59,
        AllMotion = 60,
        StaticDrift = 61,
        CalibrationCTE = 62,

        DynamicTempRamp = 63,
        ModulatedTempRamp = 64,
        CalibrationMTMACTE = 65,
        BuoyancyBlank = 66,
        HumidityRamp = 67,
        SorptionIsothermTmaRH = 68,
        Isohume = 69,

        AdsorptionDesorptionTmaRH = 70,
        SaltDeliquescence = 71,
        SorptionIsothermSA = 72,

        AdsorptionDesorptionSA = 73,

        HumidityVerificationSA = 74,
        IsohumeStep = 75,
        IsohumeRamp = 76,

        TempStep = 77,
        DynamicStep = 78,
        IsoStrainStep = 79,
        DynamicIso = 80,
        IsoStrainIso = 81,

        SorptionIsothermGas4 = 82,

        CalibrationIsothermalKCell = 83,
        TemperatureRamp = 84,

        IsothermalToRamp = 85,
        IsothermalCoinCell = 86,
        /// <summary>
        /// Last takes the value 87, one more than IsothermalCoinCell. A member added before it
        /// changes Last.
        /// </summary>
        Last
    }
}
