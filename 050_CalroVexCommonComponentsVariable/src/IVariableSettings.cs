using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// Works out format settings from preferences and overrides.
	/// </summary>
	public interface IVariableSettings
	{
		DoubleFormatter.DoubleFormat GetOutputStyle( IVariablePreferences preferences, VariableOverrideCollection overridesToUse = null );

		int GetPrecision( IVariablePreferences preferences, VariableOverrideCollection overrides = null );

		/// <summary>
		/// Returns an array, as one units string can carry more than one multiplier.
		/// OverrideSetting keeps slots UnitsMultiplier to UnitsMultiplier5.
		/// </summary>
		MultiplierType[] GetMultiplier( IVariablePreferences preferences, VariableOverrideCollection overrides );

		FormatType FormatType { get; set; }

		/// <summary>
		/// Returns variable attribute
		/// </summary>
		/// <param name="preferences"></param>
		/// <returns>Returned variable attribute for the current units.</returns>
		IVariablePreferences GetCurrentUnitAttribute( IVariablePreferences preferences );

		bool AllowMultipliers { get; }

		/// <summary>
		/// Get a specified index preference from the Attributes.
		/// </summary>
		/// <returns>User preferred index</returns>
		int GetUnitsIndex( IVariablePreferences preferences, VariableOverrideCollection variableOverrides );

		/// <summary>
		/// Tells whether the converter adds an offset, not only a factor.
		/// </summary>
		bool ConverterAddsOffset { get; }
	}
}
