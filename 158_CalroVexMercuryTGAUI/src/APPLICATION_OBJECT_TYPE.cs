namespace CalroVex.Mercury.TGAUI
{
    /// <summary>
    /// Object type ids of the Mercury TGA results and calibration documents. Each value is the
    /// ObjectTypeId the matching results class or calibration settings store, so the factories
    /// map a saved id back to its class.
    /// </summary>
    public enum APPLICATION_OBJECT_TYPE : short
    {
        RESULTS_MERCURY_TGA = 13809,
        RESULTS_MERCURY_TGA_CAL_ANALYSIS = 13619,
        RESULTS_DATA_IMPORT = 13812,
        CURIE_CALIBRATION = 13640,
        MAGNET_CALIBRATION = 13649,
        DTA_CALIBRATION = 13651,
    }
}
