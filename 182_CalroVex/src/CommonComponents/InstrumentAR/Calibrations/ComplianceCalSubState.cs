/*
 * Three compliance calibration sub-states; the Ta-prefixed names are aliases for ZeroGap and
 * PerformCalibration.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Compliance calibration sub-states.
	/// </summary>
	public enum ComplianceCalSubState
	{
		Idle = 0,

		ZeroGap = 1,

		PerformCalibration = 2,
		TaCalZeroGapWait = ZeroGap,
		TaCalRampingSample = PerformCalibration,
	}
}
