using System.Drawing;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// Additional Interface for RheolopticalMicroscope related trail items.
	/// </summary>
	internal interface ICameraTrailItem : IMotorTrailItem
	{
		/// <summary>
		/// Creates the copy of last captured image.
		/// </summary>
		/// <param name="capturingVideo">if set to <c>true</c> [capturing video].</param>
		/// <param name="isGrayScale">if set to <c>true</c> [gray scale video].</param>
		/// <returns>Returns a new image instance using last gotten image.</returns>
		Image CreateCopyOfLastCapturedImage(out bool capturingVideo, out bool isGrayScale);

		/// <summary>
		/// Stops the video capture.
		/// </summary>
		/// <remarks>Exectued as a part of abort procedure, to stop any recording which may be in progress.</remarks>
		void StopVideoCapture();
	}
}
