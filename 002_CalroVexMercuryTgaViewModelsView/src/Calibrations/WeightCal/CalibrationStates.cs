/*
 * Enumerates the stages of a weight calibration: manual steps in sequence and one automatic stage.
 */
namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal
{
    public enum CalibrationStates
    {
        /// <summary>
        /// Idle is zero, so it is also the default value of an unassigned field of this type.
        /// </summary>
        Idle = 0,
        ManualEmptyTaring = 1,
        ManualEmptyComplete = 2,
        ManualWeight1Weighing = 3,
        ManualWeight1Complete = 4,
        ManualWeight2Weighing = 5,
        AutoInProcess = 6
    }
}
