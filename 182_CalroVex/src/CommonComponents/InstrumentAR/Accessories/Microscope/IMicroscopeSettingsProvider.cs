using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// IMicroscopeSettingsProvider
	/// </summary>
	internal interface IMicroscopeSettingsProvider
	{
		/// <summary>
		/// Gets the frame rate.
		/// </summary>
		/// <value>The frame rate.</value>
		double FrameRate { get; }

		/// <summary>
		/// Gets the exposure time.
		/// </summary>
		/// <value>The exposure time.</value>
		double ExposureTime { get; }

		/// <summary>
		/// Gets the gain.
		/// </summary>
		/// <value>The gain.</value>
		double Gain { get; }

		/// <summary>
		/// Gets the gain automatic.
		/// </summary>
		/// <value>The gain automatic.</value>
		int GainAuto { get; }

		/// <summary>
		/// Gets the illumination.
		/// </summary>
		/// <value>The illumination.</value>
		double Illumination { get; }

		/// <summary>
		/// Gets the type of the recording.
		/// </summary>
		/// <value>The type of the recording.</value>
		MicroscopeVideoRecordingType RecordingType { get; }

		/// <summary>
		/// Gets the objective calibration value in microns per pixel.
		/// </summary>
		/// <value>The objective calibration value in microns per pixel.</value>
		double ObjectiveCalibrationValue { get; }

		/// <summary>
		/// Gets the objective radial position.
		/// </summary>
		/// <value>The objective radial position.</value>
		double ObjectiveRadialPosition { get; }

		/// <summary>
		/// Gets the focus correction factor.
		/// </summary>
		/// <value>The focus correction factor.</value>
		double FocusCorrectionFactor { get; }

		/// <summary>
		/// Gets a value indicating whether the filter is in the optical path.
		/// </summary>
		/// <value><c>true</c> if [polarization on]; otherwise, <c>false</c>.</value>
		bool PolarizationOn { get; }

		/// <summary>
		/// Gets the filter.
		/// </summary>
		/// <value>The filter.</value>
		int Filter { get; }

		/// <summary>
		/// Gets the DHR speed.
		/// </summary>
		/// <value>The DHR speed.</value>
		double DhrSpeed { get; }

		/// <summary>
		/// Gets the DHR shear rate.
		/// </summary>
		/// <value>The DHR shear rate.</value>
		double DhrShearRate { get; }

		/// <summary>
		/// Gets the counter rotate speed.
		/// </summary>
		/// <value>The counter rotate speed.</value>
		double CounterRotateSpeed { get; }

		/// <summary>
		/// Gets the counter rotate shear rate.
		/// </summary>
		/// <value>The counter rotate shear rate.</value>
		double CounterRotateShearRate { get; }

		/// <summary>
		/// Gets the gap.
		/// </summary>
		/// <value>The gap.</value>
		double Gap { get; }

		/// <summary>
		/// Gets the stored frame count.
		/// </summary>
		/// <value>The stored frame count.</value>
		int StoredFrameCount { get; }

		/// <summary>
		/// Gets the initial location offset.
		/// </summary>
		/// <value>The initial location offset.</value>
		double InitialLocationOffset { get; }

		/// <summary>
		/// Gets the delay time.
		/// </summary>
		/// <value>The delay time.</value>
		double DelayTime { get; }

		/// <summary>
		/// Gets the recording length.
		/// </summary>
		/// <value>The recording length.</value>
		double RecordingLength { get; }

		/// <summary>
		/// Gets the time between images.
		/// </summary>
		/// <value>The time between images.</value>
		double TimeBetweenImages { get; }

		/// <summary>
		/// Gets a value indicating whether time lapse recording video.
		/// </summary>
		/// <value><c>true</c> if time lapse recording video; otherwise, <c>false</c>.</value>
		bool TimeLapseRecordingVideo { get; }

		/// <summary>
		/// Gets the three d stack step recording length.
		/// </summary>
		/// <value>The three d stack step recording length.</value>
		double ThreeDStackStepRecordingLength { get; }

		/// <summary>
		/// Gets the three d stack initial location.
		/// </summary>
		/// <value>The three d stack initial location.</value>
		double ThreeDStackInitialLocation { get; }

		/// <summary>
		/// Gets the three d stack final location.
		/// </summary>
		/// <value>The three d stack final location.</value>
		double ThreeDStackFinalLocation { get; }

		/// <summary>
		/// Gets the three d stack step size.
		/// </summary>
		/// <value>The three d stack step size.</value>
		double ThreeDStackStepSize { get; }

		/// <summary>
		/// Gets the geometry settings.
		/// </summary>
		/// <param name="diameter">The diameter.</param>
		/// <param name="angle">The angle.</param>
		/// <param name="gap">The gap.</param>
		/// <returns>Diameter should be in millimeters angle is half angle in radians</returns>
		GeometryType GetGeometrySettings(out double diameter, out double angle, out double gap);
	}
}
