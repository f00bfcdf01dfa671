using System;
using System.Drawing;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// IMicroscopeAccessory
	/// </summary>
	public interface IMicroscopeAccessory
	{
		/// <summary>
		/// Gets the bucket.
		/// </summary>
		/// <value>The bucket.</value>
		ScalarBucket Bucket { get; }

		/// <summary>
		/// Gets the scalar pool.
		/// </summary>
		/// <value>The scalar pool.</value>
		ScalarPool ScalarPool { get; }


		/// <summary>
		/// True when a microscope accessory is fitted to the instrument.
		/// </summary>
		bool IsFitted { get; }

		/// <summary>
		/// Gets the configuration type.
		/// </summary>
		/// <value>The configuration type.</value>
		MicroscopeConfigurationType ConfigurationType { get; }

		/// <summary>
		/// Gets the objectives.
		/// </summary>
		/// <value>The objectives.</value>
		IMicroscopeObjectives Objectives { get; }

		/// <summary>
		/// True if camera connected.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is camera available; otherwise, <c>false</c>.
		/// </value>
		bool IsCameraAvailable { get; }

		/// <summary>
		/// True if the presence of counter rotation is detected.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is counter rotation available; otherwise, <c>false</c>.
		/// </value>
		bool IsCounterRotationAvailable { get; }

		/// <summary>
		/// Ratio of counter rotation speed to primary speed.
		/// </summary>
		/// <value>The counter rotation ratio.</value>
		double CounterRotationRatio { get; }

		/// <summary>
		/// Ratio of counter rotation speed to primary speed.
		/// </summary>
		/// <value>The counter rotation ratio entered.</value>
		double CounterRotationRatioEntered { get; }

		/// <summary>
		/// Whether video is being captured when image capture != null
		/// </summary>
		/// <value>The capture image.</value>
		bool CapturingVideo { get; }

		/// <summary>
		/// Gets the size of the image being captured from the camera.
		/// </summary>
		/// <value>The size of the image.</value>
		Size ImageSize { get; }

		/// <summary>
		/// Occurs when the microscope is contacted or released.
		/// </summary>
		event EventHandler StatusChanged;

		/// <summary>
		/// Occurs just before the microscope has stoped talking to microscope and camera.
		/// </summary>
		event EventHandler Closing;

		/// <summary>
		/// Occurs when counter rotation requested or changed.
		/// </summary>
		event EventHandler<CounterRotationEventArgs> CounterRotationChanged;

		/// <summary>
		/// A frame of video is ready.
		/// </summary>
		event EventHandler<FrameEventArgs> FrameReceived;

		/// <summary>
		/// Occurs before start recording.
		/// </summary>
		event EventHandler<EventArgs> BeforeStartRecording;

		/// <summary>
		/// Does the command.
		/// </summary>
		/// <param name="command">The command.</param>
		/// <param name="value">The value.</param>
		void DoCommand(MicroscopeCommand command, double value);

		/// <summary>
		/// Saves the microscope objectives to the settings file.
		/// </summary>
		void SaveMicroscopeObjectives();

		/// <summary>
		/// Connects the camera.
		/// </summary>
		void ConnectCamera();

		/// <summary>
		/// Reconnect the camera.
		/// </summary>
		void ReconnectCamera();

		/// <summary>
		/// Capture an image.
		/// </summary>
		void CaptureImage();

		/// <summary>
		/// Starts the capture of video.
		/// </summary>
		void StartCapturingVideo();


		/// <summary>
		/// Stops the capture of video.
		/// </summary>
		void StopCapturingVideo();

		/// <summary>
		/// Sets the frame rate.
		/// </summary>
		/// <param name="value">The value.</param>
		void SetFrameRate(double value);

		/// <summary>
		/// Sets the exposure time.
		/// </summary>
		/// <param name="value">The value.</param>
		void SetExposureTime(double value);

		/// <summary>
		/// Sets the gain.
		/// </summary>
		/// <param name="value">The value.</param>
		void SetGain(double value);

		/// <summary>
		/// Sets the gain automatic.
		/// </summary>
		/// <param name="value">The value.</param>
		void SetGainAuto(GainAuto value);

		/// <summary>
		/// Gets the last image.
		/// </summary>
		/// <returns></returns>
		Image GetLastImage();
	}
}
