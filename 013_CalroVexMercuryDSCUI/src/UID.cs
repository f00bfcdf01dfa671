namespace CalroVex.Mercury.DSCUI
{
    /// <summary>
    /// Object type ids of the Mercury DSC results and calibration documents; each equals the
    /// ObjectTypeId its results class or calibration settings store.
    /// </summary>
    public static class UID
    {
        public const short RESULTS_FILE_MERCURY_DSC_OBJECT_TYPE_ID = 13568;
        public const short RESULTS_DATA_IMPORT_DSC_MERCURY = 13571;
        public const short CALIBRATION_TZERO_DSC_OBJECT_TYPE_ID = 13635;
        public const short CALIBRATION_TCAPN_DSC_OBJECT_TYPE_ID = 13636;
        public const short CALIBRATION_TAU_DSC_OBJECT_TYPE_ID = 13637;
        public const short CALIBRATION_KTEMP_DSC_OBJECT_TYPE_ID = 13638;
    }
}
