namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	/// Format of a video from the microscope.
	/// </summary>
	public enum MicroscopeVideoFormat
	{
		/// <summary>
		/// AVI.
		/// </summary>
		Avi = 0,

		/// <summary>
		/// Multi page TIFF.
		/// </summary>
		MultiPageTiff = 1,

		/// <summary>
		/// MPEG-4.
		/// </summary>
		Mpg4 = 2,
		AVI = Avi,
	}
}
