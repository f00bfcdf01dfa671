using System;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Torque calibration.
	/// </summary>
	public interface ITorqueCalibration
	{
		/// <summary>
		/// Gets or sets the stage.
		/// </summary>
		TorqueCalibrationStage Stage { get; set; }

		/// <summary>
		/// Gets or sets the mode.
		/// </summary>
		TorqueCalibrationMode Mode { get; set; }

		/// <summary>
		/// Gets the time the stage started.
		/// </summary>
		DateTime TimeStageStarted { get; }

		/// <summary>
		/// Gets a value indicating whether to display the progress bar.
		/// </summary>
		bool DoDisplayProgressBar { get; }

		/// <summary>
		/// Gets the calibration warning.
		/// </summary>
		string CalibrationWarning { get; }

		/// <summary>
		/// Returns false when the calibration cannot start.
		/// </summary>
		bool BeforeCalibration();

		/// <summary>
		/// Moves the calibration on to its next stage, following Mode.
		/// </summary>
		void ContinueCalibration();

		/// <summary>
		/// Ends the calibration and releases what it uses.
		/// </summary>
		void CloseCalibration();
	}
}
