namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
	/// <summary>
	/// How status display settings are updated.
	/// </summary>
	[System.Flags]
	public enum StatusDisplaySettingsUpdates
	{
		/// <summary>
		/// Flags that can be combined; None is 0.
		/// </summary>
		None = 0,

		Merge = 1,

		Replace = 2,

		ReplaceAtEnd = 4,
	}
}
