/*
 * Stages 0 to 4 of the torque calibration plus Cancel; the alias names reuse those same values.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Stages of the torque calibration.
	/// </summary>
	public enum TorqueCalibrationStage
	{
		Start = 0,

		MeasureInstrumentInertia = 1,

		AttachFixture = 2,

		MeasureFixtureInertia = 3,

		CheckingCalibration = 4,

		/// <summary>
		/// Cancel sits at 100, apart from the 0 to 4 run.
		/// </summary>
		Cancel = 100,
		BeforeCalibrating = Start,
		PreparingInstrument = MeasureInstrumentInertia,
		EnterFixtureInertia = MeasureFixtureInertia,
		ValidateCalibration = CheckingCalibration,
		/// <summary>
		/// Shares value 2 with AttachFixture, so the two cannot be told apart at runtime.
		/// </summary>
		AcceptCalibrationStage = AttachFixture,
	}
}
