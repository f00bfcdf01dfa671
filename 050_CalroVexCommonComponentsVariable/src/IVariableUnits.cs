/*
 * Declares the units side of a variable identified by a Guid: reading the current units text,
 * converting between stored and display values, and matching unit strings. Conversion overloads
 * differ in where the units come from. Some use preferences with a VariableOverrideCollection and
 * a MultiplierType array, and others use explicit ValueSettings for display units, value units or
 * returned units. GetCurrentUnits and GetAvailableUnits take a CultureInfo for the units text.
 * UsesPreference takes an int key, the same key type IVariablePreferences accepts.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using CalroVex.CommonComponents.Variables.Converters;

namespace CalroVex.CommonComponents.Variables
{
	public interface IVariableUnits
	{
		Guid Id { get; }

		string GetCurrentUnits( IVariablePreferences preferences, VariableOverrideCollection overrides,
			MultiplierType[] unitsMultiplier, CultureInfo cultureInfo );

		double ConvertToDisplay( double value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides,
			MultiplierType[] unitsMultiplier );

		double ConvertToDisplay( double value, ValueSettings displayUnits, IVariablePreferences preferences );

		double ConvertToDisplay( double value, ValueSettings valueUnits, IVariablePreferences preferences,
			VariableOverrideCollection variableOverrides, MultiplierType[] unitsMultiplier );

		double ConvertToDisplay( double value, ValueSettings valueUnits,
			ValueSettings displayUnits, IVariablePreferences preferences );

		double ConvertFromDisplay( double value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides,
			MultiplierType[] unitsMultiplier );

		double ConvertFromDisplay( double value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides,
			MultiplierType[] unitsMultiplier, ValueSettings returnValueUnits );

		double ConvertFromDisplay( double value, ValueSettings displayUnits,
			IVariablePreferences preferences );

		double ConvertFromDisplay( double value, ValueSettings displayUnits, ValueSettings returnValueUnits,
			IVariablePreferences preferences );

		DisplaySettings GetDisplaySettings( IVariablePreferences preferences, VariableOverrideCollection overrides );

		/// <summary>
		/// Reports success as a bool and the matched units through an out ValueSettings, so callers
		/// must check the bool before using that value.
		/// </summary>
		bool MatchingUnits( string unitToFind, out ValueSettings matchSettings );

		double GetDisplayFactor( string displayUnit );

		ReadOnlyCollection<AlternativeUnit> GetAvailableUnits( CultureInfo cultureInfo, AvailableUnitsTypes whichUnits );

		bool UsesPreference( int preferenceKey );

		ReadOnlyCollection<ConverterData> Converters { get; }

		/// <summary>
		/// gets a string with the base of the current unit
		/// </summary>
		/// <param name="cultureInfo">the culture used for the units text</param>
		/// <returns>a string with the units base, suitable for formatting, etc.</returns>
		string GetBaseUnits( CultureInfo cultureInfo );
	}
}
