/*
 * Parses text into a double through six TryParse overloads. Each takes preferences and a single
 * VariableOverride, and reports failure through a bool return plus a NumberParseErrorCode. Some
 * overloads add an IFormatProvider, which comes from the System import. Others either accept the
 * ValueSettings wanted for the result or hand back a ValueSettings as an out value.
 */
using System;

namespace CalroVex.CommonComponents.Variables
{
	public interface IVariableParse
	{
		bool TryParse( string value, IVariablePreferences preferences,
			VariableOverride variableOverride,
			out double result, out NumberParseErrorCode errorCode );

		bool TryParse( string value, IVariablePreferences preferences, VariableOverride variableOverride,
			ValueSettings returnValueUnits, out double result, out NumberParseErrorCode errorCode );

		bool TryParse( string value, IVariablePreferences preferences, VariableOverride variableOverride,
			out ValueSettings returnValueUnits, out double result, out NumberParseErrorCode errorCode );

		bool TryParse( string value, IVariablePreferences preferences,
			VariableOverride variableOverride, IFormatProvider provider,
			out double result, out NumberParseErrorCode errorCode );

		bool TryParse( string value, IVariablePreferences preferences, VariableOverride variableOverride,
			ValueSettings returnValueUnits, IFormatProvider provider, out double result,
			out NumberParseErrorCode errorCode );

		bool TryParse( string value, IVariablePreferences preferences, VariableOverride variableOverride,
			IFormatProvider provider, out ValueSettings returnValueUnits, out double result,
			out NumberParseErrorCode errorCode );

		/// <summary>
		/// Maps a units string alone to ValueSettings, without parsing a number.
		/// </summary>
		ValueSettings GetUnitsSettings( string unitsString );
	}
}
