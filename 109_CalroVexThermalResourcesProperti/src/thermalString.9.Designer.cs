namespace CalroVex.ThermalResources.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class thermalString {
        
        public static string TAI_COM_STR_ERR_719_RTBLOCK_OVER {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_719_RTBLOCK_OVER", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_720_MC_CMD_INVALID {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_720_MC_CMD_INVALID", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_723_BAD_SOCKET_ID {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_723_BAD_SOCKET_ID", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_726_PAGING {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_726_PAGING", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_728_BEING_PAGED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_728_BEING_PAGED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_741_MAX_NUMBER_MACRO_FILENAMES {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_741_MAX_NUMBER_MACRO_FILENAMES", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_742_MACRO_FILENAME_NOT_IN_LIST {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_742_MACRO_FILENAME_NOT_IN_LIST", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_800_ADJ_2_TURN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_800_ADJ_2_TURN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_801_ADJ_1_TURN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_801_ADJ_1_TURN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_802_ADJ_HALF_TURN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_802_ADJ_HALF_TURN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_803_ADJ_QTR_TURN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_803_ADJ_QTR_TURN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_804_ADJ_ETH_TURN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_804_ADJ_ETH_TURN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_805_UPPER_WT_DOWN_ERR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_805_UPPER_WT_DOWN_ERR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_806_UPPER_WT_UP_ERR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_806_UPPER_WT_UP_ERR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_807_UP_50G_ERROR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_807_UP_50G_ERROR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_808_DN_50G_ERROR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_808_DN_50G_ERROR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_809_F_COIL_LT_COMPLETE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_809_F_COIL_LT_COMPLETE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_810_PLEASE_INSERT_50G {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_810_PLEASE_INSERT_50G", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_811_F_COIL_LT_ACTIVE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_811_F_COIL_LT_ACTIVE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_812_FORCE_CAL_FAILED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_812_FORCE_CAL_FAILED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_813_AUTO_CELL_CONST_FAILED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_813_AUTO_CELL_CONST_FAILED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_814_PROBE_NOT_CALIBRATED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_814_PROBE_NOT_CALIBRATED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_815_TMA_CYC_TEST_ACTIVE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_815_TMA_CYC_TEST_ACTIVE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_816_ZERO_LENGTH_FAILED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_816_ZERO_LENGTH_FAILED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_817_LVDT_CAL_FAILED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_817_LVDT_CAL_FAILED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_819_PEN_CLAMP_REQD {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_819_PEN_CLAMP_REQD", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_858_CAL_ABORTED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_858_CAL_ABORTED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_860_CREEP_STRESS_TOO_HIGH {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_860_CREEP_STRESS_TOO_HIGH", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_861_FLUID_WARNING {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_861_FLUID_WARNING", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_861_FLUID_WARNING_95C {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_861_FLUID_WARNING_95C", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_863_RUN_PROBE_NOT_CALIB_PROBE_TYPE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_863_RUN_PROBE_NOT_CALIB_PROBE_TYPE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_864_PLEASE_REMOVE_50G_MASS_FCAL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_864_PLEASE_REMOVE_50G_MASS_FCAL", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_880_HUM_TWO_WI_10PCT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_880_HUM_TWO_WI_10PCT", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_881_HUM_CORR_OP_SLOPES {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_881_HUM_CORR_OP_SLOPES", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_882_HUM_GREATER_THAN_PCT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_882_HUM_GREATER_THAN_PCT", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_887_MUST_BE_IN_CALIB_MODE_SET_DELTA_T_OFFSET {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_887_MUST_BE_IN_CALIB_MODE_SET_DELTA_T_OFFSET", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_897_SDT_WEIGHT_FAILED_TO_STABILIZE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_897_SDT_WEIGHT_FAILED_TO_STABILIZE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_900_NO_OPEN_FURNACE_HTR_TEMP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_900_NO_OPEN_FURNACE_HTR_TEMP", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_903_PHASE_CAL_ERROR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_903_PHASE_CAL_ERROR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_904_BALANCE_MTR_NOT_HOMED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_904_BALANCE_MTR_NOT_HOMED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_906_SDT_NO_DUAL_CAL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_906_SDT_NO_DUAL_CAL", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_913_DUAL_CAL_NOT_TARED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_913_DUAL_CAL_NOT_TARED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_914_DYN_FORCE_CLIP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_914_DYN_FORCE_CLIP", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_915_DYN_FORCE_ERR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_915_DYN_FORCE_ERR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_925_FORCE_CALIB_PARAM_OUT_OF_RANGE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_925_FORCE_CALIB_PARAM_OUT_OF_RANGE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_928_BAL_W_WO_WGT_FAIL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_928_BAL_W_WO_WGT_FAIL", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_932_FLEX_PROBE_FIXTURE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_932_FLEX_PROBE_FIXTURE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_933_ENSURE_MCA_SELECTED_AFTER_RP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_933_ENSURE_MCA_SELECTED_AFTER_RP", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_934_DL_CLIP_ERR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_934_DL_CLIP_ERR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_934_PELTIER_TMP_ERROR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_934_PELTIER_TMP_ERROR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_935_PROBE_CAL_CPLT_REDO_OSC_COMPL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_935_PROBE_CAL_CPLT_REDO_OSC_COMPL", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_936_END_ON_MODULUS {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_936_END_ON_MODULUS", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_938_HOME_SENSOR_ERROR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_938_HOME_SENSOR_ERROR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_939_Q5000_AUTO_RESET_REQUIRED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_939_Q5000_AUTO_RESET_REQUIRED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_940_Q5000_AUTO_LR_MTR_ERROR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_940_Q5000_AUTO_LR_MTR_ERROR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_941_Q5000_AUTO_UD_MTR_ERROR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_941_Q5000_AUTO_UD_MTR_ERROR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_943_FF_NO_OSC_CAL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_943_FF_NO_OSC_CAL", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_944_STRESS_GEOM {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_944_STRESS_GEOM", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_945_STRAIN_GEOM {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_945_STRAIN_GEOM", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_950_AUTO_FORCE_INDICATES_TRAY_OBSTRUCTED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_950_AUTO_FORCE_INDICATES_TRAY_OBSTRUCTED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_951_PAN_LOADED_UNLOAD_MANUALLY {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_951_PAN_LOADED_UNLOAD_MANUALLY", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_955_PELTIER_TEMP_ERR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_955_PELTIER_TEMP_ERR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_956_LR_HOME_SENSOR_ERROR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_956_LR_HOME_SENSOR_ERROR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_957_UD_HOME_SENSOR_ERROR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_957_UD_HOME_SENSOR_ERROR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_966_FORCE_CORR_OR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_966_FORCE_CORR_OR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_967_FORCE_CORR_WIN_PT_1 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_967_FORCE_CORR_WIN_PT_1", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_968_FORCE_CORR_OP_SLOPES {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_968_FORCE_CORR_OP_SLOPES", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_969_FORCE_CORR_GREATER_20 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_969_FORCE_CORR_GREATER_20", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_976_FURNACE_BOARD_TYPES {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_976_FURNACE_BOARD_TYPES", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_977_QNX_RP_WAIT_REBOOT_OK {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_977_QNX_RP_WAIT_REBOOT_OK", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_980_HUM_CUST_OFFSET_HUM_CAL_TO_LARGE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_980_HUM_CUST_OFFSET_HUM_CAL_TO_LARGE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_981_HUM_CUST_OFFSET_TEMP_CAL_TO_LARGE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_981_HUM_CUST_OFFSET_TEMP_CAL_TO_LARGE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_984_Q5K_IR_FURNACE_BULB_OUT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_984_Q5K_IR_FURNACE_BULB_OUT", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_988_HUM_REF_CUST_OFFSET_HUM_CAL_TO_LARGE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_988_HUM_REF_CUST_OFFSET_HUM_CAL_TO_LARGE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_991_AUTO_WT_CAL_CANCELLED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_991_AUTO_WT_CAL_CANCELLED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_992_HUMIDITY_OR_TEMP_OUT_OF_RANGE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_992_HUMIDITY_OR_TEMP_OUT_OF_RANGE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_996_CANNOT_CONTROL_HUMIDITY_RUN_TERMINATED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_996_CANNOT_CONTROL_HUMIDITY_RUN_TERMINATED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_997_CANNOT_CONTROL_HUMIDITY_CANNOT_START_RUN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_997_CANNOT_CONTROL_HUMIDITY_CANNOT_START_RUN", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_998_CANNOT_CONTROL_TEMP_OF_PELTIER {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_998_CANNOT_CONTROL_TEMP_OF_PELTIER", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_CLB_PREV_STEP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_CLB_PREV_STEP", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_DATA_FILE_SIGS {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_DATA_FILE_SIGS", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_READING_MACRO_FILE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_READING_MACRO_FILE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_RUN_METHOD_STORAGE_FULL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_RUN_METHOD_STORAGE_FULL", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_TBD {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_TBD", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERROR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERROR", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERROR_1 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERROR_1", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERROR_2 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERROR_2", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERROR_3 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERROR_3", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERROR_4 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERROR_4", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERROR_5 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERROR_5", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERROR_6 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERROR_6", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERROR_DCC_EXECUTION {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERROR_DCC_EXECUTION", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERROR_FILE_ACCESS {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERROR_FILE_ACCESS", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERROR_INCOMPATABLE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERROR_INCOMPATABLE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERROR_MESSAGE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERROR_MESSAGE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_WARN_MESSAGE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_WARN_MESSAGE", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_WARNING {
            get {
                return ResourceManager.GetString("TAI_COM_STR_WARNING", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_WARNING_UC {
            get {
                return ResourceManager.GetString("TAI_COM_STR_WARNING_UC", resourceCulture);
            }
        }
        
        public static string TankLevel {
            get {
                return ResourceManager.GetString("TankLevel", resourceCulture);
            }
        }
        
        public static string TankNearEmptyStoppingTestE1050 {
            get {
                return ResourceManager.GetString("TankNearEmptyStoppingTestE1050", resourceCulture);
            }
        }
        
        public static string Tare {
            get {
                return ResourceManager.GetString("Tare", resourceCulture);
            }
        }
        
        public static string TareSegmentCompleted {
            get {
                return ResourceManager.GetString("TareSegmentCompleted", resourceCulture);
            }
        }
        
        public static string TempDifferenceErrorE2422 {
            get {
                return ResourceManager.GetString("TempDifferenceErrorE2422", resourceCulture);
            }
        }
        
        public static string Temperature {
            get {
                return ResourceManager.GetString("Temperature", resourceCulture);
            }
        }
        
        public static string TemperatureAmpAdjFactor {
            get {
                return ResourceManager.GetString("TemperatureAmpAdjFactor", resourceCulture);
            }
        }
        
        public static string TemperatureAmplitude {
            get {
                return ResourceManager.GetString("TemperatureAmplitude", resourceCulture);
            }
        }
        
        public static string TemperatureAmplitudeFilt {
            get {
                return ResourceManager.GetString("TemperatureAmplitudeFilt", resourceCulture);
            }
        }
        
        public static string TemperatureAmplitudeUnfiltered {
            get {
                return ResourceManager.GetString("TemperatureAmplitudeUnfiltered", resourceCulture);
            }
        }
        
        public static string TemperatureAveraged {
            get {
                return ResourceManager.GetString("TemperatureAveraged", resourceCulture);
            }
        }
        
        public static string TemperatureBelowLimitE1347 {
            get {
                return ResourceManager.GetString("TemperatureBelowLimitE1347", resourceCulture);
            }
        }
        
        public static string TemperatureControlCoolFlag {
            get {
                return ResourceManager.GetString("TemperatureControlCoolFlag", resourceCulture);
            }
        }
        
        public static string TemperatureControlCtlFlag {
            get {
                return ResourceManager.GetString("TemperatureControlCtlFlag", resourceCulture);
            }
        }
        
        public static string TemperatureControlCtrlTemp {
            get {
                return ResourceManager.GetString("TemperatureControlCtrlTemp", resourceCulture);
            }
        }
        
        public static string TemperatureControlDterm {
            get {
                return ResourceManager.GetString("TemperatureControlDterm", resourceCulture);
            }
        }
        
        public static string TemperatureControlFinalTemp {
            get {
                return ResourceManager.GetString("TemperatureControlFinalTemp", resourceCulture);
            }
        }
        
        public static string TemperatureControlHeatFlag {
            get {
                return ResourceManager.GetString("TemperatureControlHeatFlag", resourceCulture);
            }
        }
        
        public static string TemperatureControlHoldFlag {
            get {
                return ResourceManager.GetString("TemperatureControlHoldFlag", resourceCulture);
            }
        }
        
        public static string TemperatureControlIntDelay {
            get {
                return ResourceManager.GetString("TemperatureControlIntDelay", resourceCulture);
            }
        }
        
        public static string TemperatureControlIsoFlag {
            get {
                return ResourceManager.GetString("TemperatureControlIsoFlag", resourceCulture);
            }
        }
        
        public static string TemperatureControlIterm {
            get {
                return ResourceManager.GetString("TemperatureControlIterm", resourceCulture);
            }
        }
        
        public static string TemperatureControlJumpFlag {
            get {
                return ResourceManager.GetString("TemperatureControlJumpFlag", resourceCulture);
            }
        }
        
        public static string TemperatureControlPterm {
            get {
                return ResourceManager.GetString("TemperatureControlPterm", resourceCulture);
            }
        }
        
        public static string TemperatureControlRampErr {
            get {
                return ResourceManager.GetString("TemperatureControlRampErr", resourceCulture);
            }
        }
        
        public static string TemperatureControlRampErrRange {
            get {
                return ResourceManager.GetString("TemperatureControlRampErrRange", resourceCulture);
            }
        }
        
        public static string TemperatureControlRampFlag {
            get {
                return ResourceManager.GetString("TemperatureControlRampFlag", resourceCulture);
            }
        }
        
        public static string TemperatureControlRampICntr {
            get {
                return ResourceManager.GetString("TemperatureControlRampICntr", resourceCulture);
            }
        }
        
        public static string TemperatureControlRampICtrl {
            get {
                return ResourceManager.GetString("TemperatureControlRampICtrl", resourceCulture);
            }
        }
        
        public static string TemperatureControlRampInc {
            get {
                return ResourceManager.GetString("TemperatureControlRampInc", resourceCulture);
            }
        }
        
        public static string TemperatureControlRampRate {
            get {
                return ResourceManager.GetString("TemperatureControlRampRate", resourceCulture);
            }
        }
        
        public static string TemperatureControlSetTemp {
            get {
                return ResourceManager.GetString("TemperatureControlSetTemp", resourceCulture);
            }
        }
        
        public static string TemperatureControlTaskExited {
            get {
                return ResourceManager.GetString("TemperatureControlTaskExited", resourceCulture);
            }
        }
        
        public static string TemperatureControlTempRampRate {
            get {
                return ResourceManager.GetString("TemperatureControlTempRampRate", resourceCulture);
            }
        }
        
        public static string TemperatureControlTmpBiasInc {
            get {
                return ResourceManager.GetString("TemperatureControlTmpBiasInc", resourceCulture);
            }
        }
        
        public static string TemperatureControlTmpDeriv {
            get {
                return ResourceManager.GetString("TemperatureControlTmpDeriv", resourceCulture);
            }
        }
        
        public static string TemperatureControlTmpDerivSlope {
            get {
                return ResourceManager.GetString("TemperatureControlTmpDerivSlope", resourceCulture);
            }
        }
        
        public static string TemperatureControlTmpErr {
            get {
                return ResourceManager.GetString("TemperatureControlTmpErr", resourceCulture);
            }
        }
        
        public static string TemperatureControlTmpErrDeriv {
            get {
                return ResourceManager.GetString("TemperatureControlTmpErrDeriv", resourceCulture);
            }
        }
        
        public static string TemperatureControlTmpRampError {
            get {
                return ResourceManager.GetString("TemperatureControlTmpRampError", resourceCulture);
            }
        }
        
        public static string TemperatureCorrection {
            get {
                return ResourceManager.GetString("TemperatureCorrection", resourceCulture);
            }
        }
        
        public static string TemperatureCorrectionGreaterThan10C {
            get {
                return ResourceManager.GetString("TemperatureCorrectionGreaterThan10C", resourceCulture);
            }
        }
        
        public static string TemperatureCorrectionOutOfRangePointDeleted {
            get {
                return ResourceManager.GetString("TemperatureCorrectionOutOfRangePointDeleted", resourceCulture);
            }
        }
        
        public static string TemperatureCorrectionPointsWithin5C {
            get {
                return ResourceManager.GetString("TemperatureCorrectionPointsWithin5C", resourceCulture);
            }
        }
        
        public static string TemperatureCorrectionTooLarge {
            get {
                return ResourceManager.GetString("TemperatureCorrectionTooLarge", resourceCulture);
            }
        }
        
        public static string TemperatureCorrectionTwoPointsTooClose {
            get {
                return ResourceManager.GetString("TemperatureCorrectionTwoPointsTooClose", resourceCulture);
            }
        }
        
        public static string TemperatureCosine {
            get {
                return ResourceManager.GetString("TemperatureCosine", resourceCulture);
            }
        }
        
        public static string TemperatureDerivativeZeroWhilePowerAtMaxE990 {
            get {
                return ResourceManager.GetString("TemperatureDerivativeZeroWhilePowerAtMaxE990", resourceCulture);
            }
        }
        
        public static string TemperatureDifferenceGreaterThan50CE81 {
            get {
                return ResourceManager.GetString("TemperatureDifferenceGreaterThan50CE81", resourceCulture);
            }
        }
        
        public static string TemperatureExceedsLowerLimit {
            get {
                return ResourceManager.GetString("TemperatureExceedsLowerLimit", resourceCulture);
            }
        }
        
        public static string TemperatureExceedsLowerLimitW2034 {
            get {
                return ResourceManager.GetString("TemperatureExceedsLowerLimitW2034", resourceCulture);
            }
        }
        
        public static string TemperatureExceedsUpperLimit {
            get {
                return ResourceManager.GetString("TemperatureExceedsUpperLimit", resourceCulture);
            }
        }
        
        public static string TemperatureExceedsUpperLimitW2035 {
            get {
                return ResourceManager.GetString("TemperatureExceedsUpperLimitW2035", resourceCulture);
            }
        }
    }
}
