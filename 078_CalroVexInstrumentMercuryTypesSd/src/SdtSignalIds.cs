namespace CalroVex.InstrumentMercuryTypesSdt
{
    /// <summary>
    /// SDT real-time signal ids, by name. A member the SDT's signal-to-variable table maps has
    /// that table's id; the others are numbered from 186 up, past the table's ids and 185.
    /// </summary>
    public enum SdtSignalIds
    {
        NullValue = 0,
        TIME_SIGNAL = 54,
        GlobalId = 186,
        TemperatureFractionalDegreesCelsius = 103,
        TemperatureLatestControlDegreesCelsius = 187,
        Weight = 117,
        WeightUg = 188,
        UncalibratedHeatFlowMw = 87,
        UncalibratedHeatFlowMwA = 189,
        UncalibratedHeatFlowMwB = 190,
        CalibratedHeatFlowMw = 141,
        CalibratedHeatFlowMwA = 191,
        CalibratedHeatFlowMwB = 192,
        TmaDisplacementUm = 193,
        AmpTemperatureFractionalDegreesCelsius = 194,
        DmaForceMilliNewtons = 195,
        ModulatedHeatFlowRateMilliWatts = 196,
        ModulatedWeight = 118,
        AssyPurgeFlowRate = 197,
        GasDeliveryPressure = 198,
        BlendedFlow = 199,
        MixedGasValue = 200,
        HelioxFlow = 201,
        O2Flow = 202,
        RTUNKNOWN = 203,
        SCSAMPLEMASSERROR = 204,
        TempProgFCp = 205,
        TempProgRcp = 154,
        IdPrimaryGasAFlowRate_percent = 176,
        IdSecondaryGasBFlowRate_percent = 177,
    }
}
