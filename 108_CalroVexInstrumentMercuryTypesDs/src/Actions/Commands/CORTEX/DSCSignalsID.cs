namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// Signal ids a DSC calibration procedure asks the instrument to record. The values are of
    /// our own choosing (no file gives them), numbered in order from 1.
    /// </summary>
    public enum DSCSignalsID : ushort
    {
        SENSOR_DSC_HSPOWERAVG = 1,
        SENSOR_DSC_HSPOWERAVG_4,
        SENSOR_RCP_ABS,
        SENSOR_RCP_ABS_2,
        SENSOR_IND_ABS,
        SENSOR_IND_ABS_2,
        SENSOR_IND_ABS_3,
        SENSOR_IND_ABS_4,
        SENSOR_HEATER_TEMPERATURE,
        CALC_FURNACE_TEMPERATURE,
        CALC_SAMPLE_TEMPERATURE,
        CALC_SAMPLE_TEMPERATURE_2,
        CALC_SAMPLE_TEMPERATURE_3,
        CALC_SAMPLE_TEMPERATURE_4,
    }

    /// <summary>
    /// Signal ids a multi-sample DSC calibration procedure asks the instrument to record. The
    /// values are of our own choosing (no file gives them), numbered in order from 1.
    /// </summary>
    public enum SignalIndex
    {
        SIGNAL_REFERENCE_TEMPERATURE = 1,
        SIGNAL_SAMPLE_TEMPERATURE,
        SIGNAL_PROGRAM_TEMPERATURE,
        SIGNAL_REF_EXCITATION,
        SIGNAL_SAM_EXCITATION,
        SIGNAL_HEAT_FLOW,
        SIGNAL_HF,
        SIGNAL_EXT,
    }
}
