namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Ramp types of the zones the ARES calibration documents run (read back from
    /// IResultsZone.RampType). Values are of our own choosing, numbered from 1 so that an
    /// undefined ramp type (0) matches none.
    /// </summary>
    public enum TempifyMethod
    {
        TEMPIFY_FILTER_CAL_EVALUATION_DC_TEMPERATURE = 1,
        TEMPIFY_AD_RANGE_GAIN,
        TEMPIFY_DMA_INERTIA_PHASE_CALIBRATION,
    }

    /// <summary>
    /// Ramp type of the DMA encoder correction zone. Value of our own choosing.
    /// </summary>
    public enum ActionMethod
    {
        ACTION_DMA_ENCODER_CORR = 1,
    }

    /// <summary>
    /// Ramp type of the orthogonal phase calibration zone. Value of our own choosing.
    /// </summary>
    public enum MiscRampType
    {
        PhaseCal = 1,
    }

    /// <summary>
    /// DMA LN2 control mode stored in the procedure. Value of our own choosing.
    /// </summary>
    public enum LN2ControlModeTypes
    {
        Chiller = 1,
    }
}
