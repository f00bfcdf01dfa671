namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
	/// <summary>
	///	Status of microscope.
	/// </summary>
	public enum MicroscopeStatus
	{
		/// <summary>
		///	Microscope has started. No condition error.
		/// </summary>
		Ready,

		/// <summary>
		///	Full condition not yet set.
		/// </summary>
		NotReady,
		NotInstalled = 2,
	}
}
