namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// Format of a still image from the microscope.
	/// </summary>
	public enum MicroscopeImageFormat
	{
		/// <summary>
		/// JPEG.
		/// </summary>
		Jpeg = 0,

		/// <summary>
		/// PNG.
		/// </summary>
		Png = 1,

		/// <summary>
		/// GIF.
		/// </summary>
		Gif = 2,

		/// <summary>
		/// Bitmap.
		/// </summary>
		Bitmap = 3,

		/// <summary>
		/// TIFF.
		/// </summary>
		Tiff = 4,

		/// <summary>
		/// WMF.
		/// </summary>
		Wmf = 5,
	}
}
