namespace CalroVex.CommonComponents.InstrumentAR.GeometrySupport
{
	/// <summary>
	/// Submersion Clamps Sample Load Support states
	/// </summary>
	public enum SubmersionClampsSampleLoadState
	{
		/// <summary>
		/// None.
		/// </summary>
		None = 0,

		/// <summary>
		/// Prepare.
		/// </summary>
		Prepare = 1,

		/// <summary>
		/// Disconnect geometry.
		/// </summary>
		DisconnectGeometry = 2,

		/// <summary>
		/// Go to sample length.
		/// </summary>
		GoToSampleLength = 3,

		/// <summary>
		/// Tighten the clamps.
		/// </summary>
		TightenClamps = 4,
	}
}
