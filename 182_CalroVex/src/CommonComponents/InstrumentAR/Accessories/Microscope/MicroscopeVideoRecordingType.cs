namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	///	Type of recording from microscope.
	/// </summary>
	public enum MicroscopeVideoRecordingType
	{
		/// <summary>
		///	Record a Single Video.
		/// </summary>
		SingleVideo,

		/// <summary>
		///	Record a time lapse video.
		/// </summary>
		TimeLapseVideo,

		/// <summary>
		///	Record a three d stack.
		/// </summary>
		ThreeDStack,

		/// <summary>
		///	Obtain an image or images.
		/// </summary>
		ProcedureImageCapture,
		Single = SingleVideo,
		Timelapse = TimeLapseVideo,
		Test = 4,
	}
}
