using System;
using System.Collections.Generic;
using System.Drawing;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// IMicroscopeRecorder
	/// </summary>
	internal interface IMicroscopeRecorder : IDisposable
	{
		/// <summary>
		/// Gets a value indicating whether storing individual images. This does not reflect the option being off.
		/// It instead is a flag that indicates if we are in the process of recording. If stopped early, then storing
		/// images may no longer be happening again.
		/// </summary>
		/// <value><c>true</c> if storing individual images; otherwise, <c>false</c>.</value>
		bool StoringIndividualImages { get; }

		/// <summary>
		/// Gets the stored frame count.
		/// </summary>
		/// <value>The stored frame count.</value>
		int StoredFrameCount { get; }

		/// <summary>
		/// Gets the capture start time.
		/// </summary>
		/// <value>The capture start time.</value>
		DateTime CaptureStartTime { get; }

		/// <summary>
		/// Gets the recording length in minutes.
		/// </summary>
		/// <value>The recording length.</value>
		double RecordingLength { get; }

		/// <summary>
		/// Gets the file definition. FileDefinitions[0] is the single video file or the still image being captured. If no
		/// video list will be empty.
		/// </summary>
		/// <value>The file definitions.</value>
		List<ImageFileInformation> FileDefinitions { get; }

		/// <summary>
		/// Gets or sets the metadata writer.
		/// </summary>
		/// <value>The metadata writer.</value>
		IMicroscopeMetadata MetadataWriter { get; set; }

		/// <summary>
		/// Gets or sets the file association. This must be set before <see cref="StartRecording"/> is called.
		/// </summary>
		/// <value>The file association.</value>
		ImageFileInformation.ImageFileAssociation FileAssociation { get; set; }

		/// <summary>
		/// Occurs when the recording is stopped (complete).
		/// </summary>
		event EventHandler RecordingStopped;

		/// <summary>
		/// Occurs when recording failed. Usually does not stop the recording, but rather records an error
		/// condition.
		/// </summary>
		event EventHandler<VideoFileFailEventArgs> RecordingFailed;

		/// <summary>
		/// Starts the recording.
		/// </summary>
		void StartRecording();

		/// <summary>
		/// Stops the recording.
		/// </summary>
		/// <param name="notificationMessageFormat">The notification message format.</param>
		/// <param name="notificationNumber">The notification number.</param>
		void StopRecording(string notificationMessageFormat, ushort notificationNumber);

		/// <summary>
		/// Records the image.
		/// </summary>
		/// <param name="bitmap">The bitmap.</param>
		/// <param name="frameId">The original frame id (each frame has a unique id. This way frames which are dropped in video save they
		/// are marked as lost in image time lapse recording).</param>
		/// <returns>
		/// A string which contains any error message regarding the recording of the image.
		/// </returns>
		string RecordImage(Bitmap bitmap, ulong frameId);
	}
}
