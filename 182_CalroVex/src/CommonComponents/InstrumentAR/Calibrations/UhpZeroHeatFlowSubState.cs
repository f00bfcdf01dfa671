/*
 * Sub-states of the UHP zero heat flow calibration: a setup run from 0 to 6, a calibrating run
 * from 20 to 28, and alias names mapped onto both runs.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// UHP zero heat flow calibration sub-states.
	/// </summary>
	public enum UhpZeroHeatFlowSubState
	{
		Idle = 0,

		SetGapBeforeZeroGap = 1,

		ZeroGap = 2,

		ReadingInitialValues = 3,

		InsertProbe = 4,

		ReverseSensor = 5,

		Completed = 6,

		Calibrating = 20,

		CalibratingUpper = 21,

		CalibratingLower = 22,
		EquilibrateCrystal = 23,
		LoadSample = 24,
		LoweringProbeManual = 25,
		SecondLoadAfterStabilization = 26,
		Starting = 27,
		WaitingForUserToResolveCalibrationError = 28,
		AdjustGap = SetGapBeforeZeroGap,
		GetReference = ReadingInitialValues,
		ReverseProbe = ReverseSensor,
		MeasuringCalibrationPoints = Calibrating,
		/// <summary>
		/// MeasuringBlankUhpPoint equals InsertProbe (4); MeasuringReverseUhpPoint equals
		/// ReverseSensor (5), as ReverseProbe does.
		/// </summary>
		MeasuringBlankUhpPoint = InsertProbe,
		MeasuringReverseUhpPoint = ReverseSensor,
	}
}
