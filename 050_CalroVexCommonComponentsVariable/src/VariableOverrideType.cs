namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// Variables can be overridden at the application level or by the user. By user, we're talking about the Prefs Dialog.
	/// </summary>
	public enum VariableOverrideType
	{
		/// <summary>
		/// Global override - affects all installations of this instrument regardless of the user. These are typically defined
		/// in config.bin at the application-level.
		/// </summary>
		System,

		/// <summary>
		/// Overrides the System overrides, and only for a specific instance of the software (and not for all instances, or a specific user).
		/// </summary>
		User,

		/// <summary>
		/// Local override that only applies to a specific instance - overrides are never saved off of local overrides.
		/// </summary>
		Local,
		// Members the main program's callers use.
		Axis = 1000,
		Baseline = 1001,
		Results = 1002,
	}
}
