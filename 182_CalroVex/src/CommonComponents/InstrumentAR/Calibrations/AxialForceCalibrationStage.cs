/*
 * Stages 0 to 3 of the axial force calibration, plus Cancel outside that run and alias names for
 * the same values.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Stages of the axial force calibration.
	/// </summary>
	public enum AxialForceCalibrationStage
	{
		Start = 0,

		ReadNormalForceWithoutWeight = 1,

		AttachWeight = 2,

		ReadNormalForceWithWeight = 3,

		Cancel = 100,
		Initial = Start,
		NormalForce1 = ReadNormalForceWithoutWeight,
		AttachFixture = AttachWeight,
		NormalForce2 = ReadNormalForceWithWeight,
		/// <summary>
		/// Shares value 2 with AttachWeight and AttachFixture.
		/// </summary>
		AcceptCalibrationStage = AttachWeight,
	}
}
