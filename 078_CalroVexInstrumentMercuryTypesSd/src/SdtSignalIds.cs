namespace CalroVex.InstrumentMercuryTypesSdt
{
    /// <summary>
    /// SDT real-time signal ids, by name. Values are of our own choosing: the numbers follow
    /// declaration order from NullValue = 0.
    /// </summary>
    public enum SdtSignalIds
    {
        NullValue = 0,
        TIME_SIGNAL,
        GlobalId,
        TemperatureFractionalDegreesCelsius,
        TemperatureLatestControlDegreesCelsius,
        Weight,
        WeightUg,
        UncalibratedHeatFlowMw,
        UncalibratedHeatFlowMwA,
        UncalibratedHeatFlowMwB,
        CalibratedHeatFlowMw,
        CalibratedHeatFlowMwA,
        CalibratedHeatFlowMwB,
        TmaDisplacementUm,
        AmpTemperatureFractionalDegreesCelsius,
        DmaForceMilliNewtons,
        ModulatedHeatFlowRateMilliWatts,
        ModulatedWeight,
        AssyPurgeFlowRate,
        GasDeliveryPressure,
        BlendedFlow,
        MixedGasValue,
        HelioxFlow,
        O2Flow,
        RTUNKNOWN,
        SCSAMPLEMASSERROR,
        TempProgFCp,
        TempProgRcp,
        IdPrimaryGasAFlowRate_percent,
        IdSecondaryGasBFlowRate_percent,
    }
}
