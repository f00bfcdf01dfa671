namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    /// <summary>
    /// The values are single bits apart from 0, so one value can hold several modes at once.
    /// </summary>
    public enum MercuryProgressModeEnum
    {
        /// <summary>
        /// NormalOperation is 0, meaning no bit is set. Test for it by equality, not as a flag.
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
        /// <summary>
        /// The highest bit used is 2048.
        /// </summary>
        kHBDryingInProgress = 2048
    }
}
