/*
 * Declares display operations that each take preferences and a VariableOverrideCollection, so
 * callers choose which overrides apply to naming, sorting, units, formatting and conversion.
 * GetCurrentNameNoOverrides and GetCurrentNameForSorting are the exceptions, since each omits one
 * of the two. Array overloads carry a count alongside the buffer and return nothing.
 */
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Variables
{
	public interface IVariableDisplayWithOverrides
	{
		string GetCurrentName( IVariablePreferences preferences, string format, VariableOverrideCollection variableOverrides );

		string GetCurrentNameNoOverrides( IVariablePreferences preferences, string format );

		string GetCurrentNameForSorting( VariableOverrideCollection variableOverrides );

		string GetCurrentUnits( IVariablePreferences preferences, VariableOverrideCollection variableOverrides );

		string Format( double value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides );

		string FormatWithoutConvert( double value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides );

		double ConvertToDisplay( double value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides );

		/// <summary>
		/// Takes explicit ValueSettings display units in place of an override collection, as its
		/// ConvertFromDisplay counterpart does.
		/// </summary>
		double ConvertToDisplay( double value, ValueSettings displayUnits, IVariablePreferences preferences );

		void ConvertToDisplay( double[] values, int count, IVariablePreferences preferences, VariableOverrideCollection variableOverrides );

		double ConvertFromDisplay( double value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides );

		double ConvertFromDisplay( double value, ValueSettings displayUnits, IVariablePreferences preferences );

		void ConvertFromDisplay( double[] values, int count, IVariablePreferences preferences, VariableOverrideCollection variableOverrides );
	}
}
