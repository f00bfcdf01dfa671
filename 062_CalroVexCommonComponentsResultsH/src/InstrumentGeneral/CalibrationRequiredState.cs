/*
 * Lists calibration states, each with its own value from -1 to 23.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum CalibrationRequiredState
    {
        /// <summary>
        /// None is -1, so a field left at its default value 0 reads as NotDone, not None; NotDone,
        /// Done and Required take 0, 1 and 2 by position.
        /// </summary>
        None = -1,
        NotDone,
        Done,
        Required,
        Unknown = 3,
        NotRequired = 4,
        INSTRUMENT_CALIBRATED = 5,
        CALIBRATION_NEEDED = 6,
        Calibrated = 7,
        CalibrationValuesNotDefined = 8,
        NotCalibrated = 9,
        Undefined = 10,
        CALIBRATION_NEEDED_CLOCKED = 11,
        CalNeeded = 12,
        CalibrationHasBeenCreated = 13,
        ChecksAndCalibration = 14,
        Due = 15,
        NoCalibrationRequired = 16,
        NotSet = 17,
        OscillatoryGapMapping = 18,
        Unchanged = 19,
        CalibratedPass = 20,
        UserCanChoose = 21,
        DontKnow = 22,
        UserAccepted = 23,
    };
}
