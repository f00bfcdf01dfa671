/*
 * Holds the instrument's progress flags. Each nonzero member is a single bit, from 1 up to
 * 67108864, so several can be set at once; for example, kHBProcedureInProgress 16 OR
 * kHBFurnaceInMotion 128 gives 144.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercuryProgressModeEnum
    {
        /// <summary>
        /// Zero sets no bit. A bitwise AND with it always yields zero, and HasFlag with it is
        /// always true, so compare the whole value to it instead.
        /// </summary>
        kHBNormalOperation = 0,
        kHBTareInProgress = 1,
        kHBPreWeighInProgress = 2,
        kHBWeightCalInProgress = 4,
        kHBMotionActive = 8,
        kHBProcedureInProgress = 16,
        kHBPositionCalibration = 32,
        kHBFirmwareUpdateInProgress = 64,
        kHBFurnaceInMotion = 128,
        kHBEndOfSequenceInProgress = 256,
        kHBNegPathExpTermInProgress = 512,
        kHBCalibrationInProgress = 1024,
        kHBDryingInProgress = 2048,
        // Names other parts use for the same flags
        kHBNone = kHBNormalOperation,
        CORTEX_NORMAL = kHBNormalOperation,
        FIRMWARE_IN_PROGRESS = kHBFirmwareUpdateInProgress,
        ComponentSwitchOver = kHBFirmwareUpdateInProgress,
        ConfigurationOnlySafety = 4096,
        HardStandbyWarmup = 8192,
        INITMAN_CAL = 16384,
        Idle = 32768,
        /// <summary>
        /// None here is its own bit, 65536, not the empty value; kHBNone, CORTEX_NORMAL and
        /// INACTIVE carry zero.
        /// </summary>
        None = 65536,
        Offline = 131072,
        UserControl = 262144,
        HEATING_TO_FIXED_POINT = kHBDryingInProgress,
        STARTING_METHOD = kHBProcedureInProgress,
        // Names the SA, SDT and TMA view models use: INACTIVE is the idle state, DryAir the drying flag
        INACTIVE = kHBNormalOperation,
        DryAir = kHBDryingInProgress,
        Mercury_progress_mode_tga_standby = 524288,
        STATUS_TEST = 1048576,
        MercuryProgressMode_LoadingSample = 2097152,
        MercuryProgressMode_Transition = 4194304,
        DecomposeForceCal = 8388608,
        SelfTestWithFurnace = 16777216,
        Sequencing = 33554432,
        MPME_HighTemp = 67108864,
    }
}
