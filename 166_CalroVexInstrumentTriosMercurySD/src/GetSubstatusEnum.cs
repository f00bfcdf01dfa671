namespace CalroVex.InstrumentTriosMercurySDT.Sdt
{
    /// <summary>
    /// Ids of the SDT get records the results file reads, by the setting they hold. Each is the id
    /// the SDT results file reads that record by elsewhere (thermocouple type 0x03000002, cell
    /// constant 0x03000004, heat flow 0x03000006, weight 0x03000007, delta T 0x0300000A); the
    /// exotherm direction and pan type ids are of our own choosing, from the free ids between.
    /// </summary>
    public enum GetSubstatusEnum : uint
    {
        ThermocoupleType = 0x03000002,
        ExothermDirection = 0x03000003,
        KCell = 0x03000004,
        HeatFlowCalibration = 0x03000006,
        WeightCalibration = 0x03000007,
        PanType = 0x03000008,
        DeltaTCalibration = 0x0300000A,
    }

    /// <summary>
    /// Ids of the SDT get records holding the initial weights and the sample mode, as the results
    /// file reads them elsewhere (CMD_GET_SAMPLE_INIT_WEIGHT, CMD_GET_REFERENCE_INIT_WEIGHT,
    /// CMD_GET_SAMPLE_MODE).
    /// </summary>
    public enum GetSubstatus : uint
    {
        InitialWeight = 0x0200000A,
        InitialReferenceWeight = 0x0300000F,
        SampleMode = 0x03000010,
    }
}
