using System;
using System.Drawing;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// Writes video or time lapse frames to a file; CreateRecordingFile must be the first call.
	/// </summary>
	internal interface IVideoFileRecorder : IDisposable
	{
		/// <summary>
		/// Number of frames written so far.
		/// </summary>
		int StoredFrameCount { get; }

		/// <summary>
		/// Occurs when [recording failed].
		/// </summary>
		event EventHandler<VideoFileFailEventArgs> RecordingFailed;

		/// <summary>
		/// Creates the recording file (must be first call to recorder.
		/// </summary>
		/// <param name="fileName">Name of the file.</param>
		void CreateRecordingFile(string fileName);

		/// <summary>
		/// Stores the image. (Video + Time Lapse recording).
		/// </summary>
		/// <param name="image">The image.</param>
		/// <param name="imageCount">Nnumber of images stored to this point.</param>
		/// <param name="imageKept">if set to <c>true</c> [image kept].</param>
		/// <returns></returns>
		string StoreImage(VideoImage image, int imageCount, out bool imageKept);

		/// <summary>
		/// Copies the image to buffer.
		/// </summary>
		/// <param name="bitmap">The bitmap.</param>
		/// <param name="originalFrameId">The original frame id.</param>
		/// <param name="frameCount">The frame count.</param>
		/// <returns></returns>
		VideoImage CopyImageToBuffer(Bitmap bitmap, ulong originalFrameId, int frameCount);

		/// <summary>
		/// Stops the recording. Does not dispose object.
		/// </summary>
		void StopRecording();
	}
}
