namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	///	IO to allow override.
	/// </summary>
	public enum AllowUserOverride
	{
		/// <summary>
		/// No is 0, so the default value does not allow override.
		/// </summary>
		No,

		Yes,
	}
}
