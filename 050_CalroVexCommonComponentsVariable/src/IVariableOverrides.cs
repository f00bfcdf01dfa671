namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// Loads, saves and clears the override sets, per VariableOverrideType.
	/// </summary>
	public interface IVariableOverrides
	{
		/// <summary>
		/// Loads all override files in the UserFiles/{InstrType}/Variables/Overrides directory,
		/// or, if necessary, the SystemData/Variables/Overrides directory.
		/// <paramref name="clearOverrides"/> Whether or not to clear all overrides, or only overrides loaded from disk, before loading
		/// </summary>
		void LoadOverrides( ClearBeforeLoad clearOverrides, VariableOverrideType overrideType );

		/// <summary>
		/// Saves all the current set of overrides.
		/// </summary>
		void SaveOverrides( VariableOverrideType overrideType );

		/// <summary>
		/// Clears all overrides.
		/// </summary>
		void ClearAllOverrides();

		/// <summary>
		/// Clears overrides for a specific type.
		/// </summary>
		/// <param name="overrideType"></param>
		void ClearOverrides( VariableOverrideType overrideType );
	}
}
