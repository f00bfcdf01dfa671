/*
 * Lists the reasons a calibration analysis is refused, as a plain enum whose members take the
 * values 0 upward in declaration order.
 */
namespace CalroVex.Mercury.GeneralUI.CalibrationAnalysisUI
{
    /// <summary>
    /// Why a calibration analysis cannot be applied; None when it can.
    /// </summary>
    public enum MercuryTransformationErrors
    {
        /// <summary>
        /// None is 0, so it is the value of any unset field of this type; a member added anywhere
        /// but the end renumbers every member after it.
        /// </summary>
        None,
        AllDataExcluded,
        Applicability,
        BAD_CALIBRATION,
        BadAnalysis,
        BadRequestData,
        CalAlreadyApplied,
        CalibrationFactorOutsideOfRange,
        ChildCalMissing,
        Dependency,
        FailedAnalysis,
        IllegalAppliedCalibration,
        InvalidCal,
        InvalidData,
        InvalidDataReferencePoints,
        InvalidReferencePoint,
        InvalidTemperatureApplication,
        InvalidValue,
        NO_CAL_POINTS_SELECTED,
        NoAnalysis,
        NoCalData,
        NoData,
        NoOffset,
        NotSolvable,
        OutOfDate,
        OutOfRange,
        ResidualsExceedLimit,
        SerialNumberMismatch,
        Unknown,
        ValueOutOfRange
    }
}
