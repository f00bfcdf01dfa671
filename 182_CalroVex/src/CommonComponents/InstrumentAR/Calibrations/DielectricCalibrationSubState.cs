/*
 * Sub-states 0 to 14 of the dielectric calibration with no aliases, running in order through the
 * open, short and confidence-check measurements, each preceded by its own gap setting.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Dielectric calibration sub-states.
	/// </summary>
	public enum DielectricCalibrationSubState
	{
		Idle = 0,

		BeforeCalibration = 1,

		ZeroGapOpenMeasurement = 2,

		SetGapOpenMeasurement = 3,

		PerformOpenMeasurement = 4,

		PromptBeforeShortMeasurement = 5,

		SetGapShortMeasurement = 6,

		PerformShortMeasurement = 7,

		PromptRepeatShortMeasurementOrContinue = 8,

		CleanUpForShortMeasurement = 9,

		PromptAfterShortMeasurement = 10,

		SetGapConfidenceCheck = 11,

		PerformConfidenceCheck = 12,

		Completed = 13,

		WaitingForMeterToCancel = 14,
	}
}
