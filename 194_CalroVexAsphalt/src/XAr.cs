namespace CalroVex.Asphalt
{
	/// <summary>
	/// Gap constants used by the asphalt load sequence.
	/// </summary>
	internal static class XAr
	{
		/// <summary>
		/// The gap (m) used for the medium compression position of the load sequence.
		/// </summary>
		public const double MediumCompressionGap = 0.001;
	}
}
