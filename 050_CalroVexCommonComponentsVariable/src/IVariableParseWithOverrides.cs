/*
 * Mirrors the six TryParse shapes of the single-override parser. Each overload here takes a
 * VariableOverrideCollection instead, so a whole set of overrides can steer parsing. All of them
 * return a bool, with the parsed double and a NumberParseErrorCode as out values. The
 * IFormatProvider overloads rely on the System import.
 */
using System;

namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// an interface for methods that implement variable storage/manipulation with overrides.
	/// Since the switch text variables don't have this capability, 
	/// we have to have the methods separately.
	/// </summary>
	public interface IVariableParseWithOverrides
	{
		bool TryParse( string value, IVariablePreferences preferences,
			VariableOverrideCollection variableOverrides,
			out double result, out NumberParseErrorCode errorCode );

		/// <summary>
		/// Passes returnValueUnits in, whereas the overload below receives it as an out value.
		/// </summary>
		bool TryParse( string value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides,
			ValueSettings returnValueUnits, out double result, out NumberParseErrorCode errorCode );

		/// <summary>
		/// Hands a ValueSettings back to the caller as an out value along with the result.
		/// </summary>
		bool TryParse( string value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides,
			out ValueSettings returnValueUnits, out double result, out NumberParseErrorCode errorCode );

		bool TryParse( string value, IVariablePreferences preferences,
			VariableOverrideCollection variableOverrides, IFormatProvider provider,
			out double result, out NumberParseErrorCode errorCode );

		bool TryParse( string value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides,
			ValueSettings returnValueUnits, IFormatProvider provider, out double result,
			out NumberParseErrorCode errorCode );

		bool TryParse( string value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides,
			IFormatProvider provider, out ValueSettings returnValueUnits, out double result,
			out NumberParseErrorCode errorCode );
	}
}
