using System.Drawing.Imaging;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// Adds image and video files and is told when their recording is complete.
	/// </summary>
	public interface IImageFileHandler
	{
		/// <summary>
		/// Adds an image file.
		/// </summary>
		ImageFileInformation AddImageFile(ImageFormat bitmapImageFormat, ImageFileInformation.ImageFileAssociation fileAssociation, int imageIndex = -1);

		/// <summary>
		/// Adds a video file.
		/// </summary>
		ImageFileInformation AddVideoFile(string partialDisplayName, string additionalName, MicroscopeVideoFormat videoFormat, MicroscopeVideoRecordingType recordingType, ImageFileInformation.ImageFileAssociation fileAssociation);

		/// <summary>
		/// Called when the recording of the file has completed.
		/// </summary>
		void RecordingCompleted(ImageFileInformation fileDefinition);
	}
}
