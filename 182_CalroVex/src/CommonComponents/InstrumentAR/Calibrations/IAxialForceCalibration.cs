using System;

namespace CalroVex.CommonComponents.InstrumentAR.Calibrations
{
	/// <summary>
	/// Axial force calibration.
	/// </summary>
	public interface IAxialForceCalibration
	{
		/// <summary>
		/// Gets or sets the stage.
		/// </summary>
		AxialForceCalibrationStage Stage { get; set; }

		/// <summary>
		/// Gets the time the stage started.
		/// </summary>
		DateTime TimeStageStarted { get; }

		/// <summary>
		/// Gets a value indicating whether to display the progress bar.
		/// </summary>
		bool DoDisplayProgressBar { get; }

		/// <summary>
		/// Returns false when the calibration cannot start.
		/// </summary>
		bool BeforeCalibration();

		/// <summary>
		/// Moves the calibration on to its next stage.
		/// </summary>
		void ContinueCalibration();

		/// <summary>
		/// Ends the calibration and releases what it uses.
		/// </summary>
		void CloseCalibration();
	}
}
