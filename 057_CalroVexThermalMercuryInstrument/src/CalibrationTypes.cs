namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// Several members are aliases that share a value. For example, CellConstant and
    /// CellConditioning both equal KCell, so they cannot be told apart at run time.
    /// </summary>
    public enum CalibrationTypes
    {
        Tzero = 0,
        T1,
		KCell,
        CellConstant = KCell,
        Temperature,
        DirectCp,
        RevCp,
        ReversingHeatCp = RevCp,
        Weight,
        WeightCal = Weight,
        Curie,
        HeatFlow,
        Baseline,
        BaselineConditioning = Baseline,
        None,
        Ecal,
        RoomTemperature,
        MagnetTemperature,
        GDM,
        CalibrationTgaDta,
        DualWeight,
        DualDeltaT,
        PressureCell,
        ExtEcal,
		ForceCal,
        CellConditioning = KCell,
		/// <summary>
		/// This is pinned to 21, and the members after it count on from there. Inserting a member
		/// above it can create duplicate values.
		/// </summary>
		ProbeCal = 21,
        PhaseCal,
        CTE, 
        OscillatoryCal,
        MTMACTE,
        StageMotor,
        PurgeRingFlow,
        TopPlateTemperature,
        HumidityVerification,
		IsothermalKCell,
        TempVsDeviceKCell,
        TempVsDeviceGemini,
        StrainGainFactor
    }
}
