using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
	/// <summary>
	/// Contract for showing one variable: its name, units, number formatting, unit conversion and
	/// switch text. Most members take both preferences and an override collection, and both feed
	/// into the result.
	/// </summary>
	public interface IVariableDisplay
	{
		bool HasConverter { get; }

		Guid Id { get; }

		/// <summary>
		/// Returns the name of the variable, using the precedence:
		///    1. System user variable overrides
		///    2. Variable text's current name
		/// </summary>
		/// <param name="preferences"></param>
		/// <param name="format"></param>
		/// <returns></returns>
		string GetCurrentName( IVariablePreferences preferences, [Localizable( false )] string format = null,
			VariableOverrideCollection overrides = null );

		/// <summary>
		/// Returns the name for sorting, so the overrides are taken into account.
		/// </summary>
		/// <param name="overrides"></param>
		/// <returns></returns>
		string GetCurrentNameForSorting( VariableOverrideCollection overrides );

		/// <summary>
		/// Gets the current units of the variable, taking into account 
		/// overrides, attributes, and variable text's current units. 
		/// </summary>
		string GetCurrentUnits( IVariablePreferences preferences, VariableOverrideCollection overrides = null );

		/// <summary>
		/// This returns the current units to use for data exports that write numeric values as numbers (not strings).
		/// The "string, string" return type is the applicable type/sub-type.
		/// </summary>
		/// <param name="preferences"></param>
		/// <returns></returns>
		(string tag, string unit) GetCurrentUnitsForStronglyTypedDataExport( IVariablePreferences preferences );
		/// <summary>
		/// Formats a number, using the variable's current definition.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		string Format( double value, IVariablePreferences preferences, VariableOverrideCollection overrides = null, bool removeTrailingZeroes = false, int width = 0,
			bool useInvariantCulture = false );

		/// <summary>
		/// Same as the overload above, but the caller gives the output style and precision.
		/// </summary>
		string Format( double value, IVariablePreferences preferences, VariableOverrideCollection overrides,
			DoubleFormatter.DoubleFormat format, int precision, bool removeTrailingZeroes = false, int width = 0,
			bool useInvariantCulture = false );

		/// <summary>
		/// Takes the caller's output style and precision like the overload above, but without the
		/// conversion to display units.
		/// </summary>
		string FormatWithoutConvert( double value, IVariablePreferences preferences, VariableOverrideCollection overrides,
			DoubleFormatter.DoubleFormat format, int precision, bool removeTrailingZeroes = false, int width = 0,
			bool useInvariantCulture = false );

		string FormatFullPrecision( double value, IVariablePreferences preferences, VariableOverrideCollection overrides,
			bool removeTrailingZeroes = false, int width = 0, bool useInvariantCulture = false );

		string FormatWithoutConvert( double value, IVariablePreferences preferences, VariableOverrideCollection overrides = null,
			bool removeTrailingZeroes = false, int width = 0, bool useInvariantCulture = false );

		/// <summary>
		/// The pair ConvertToDisplay and ConvertFromDisplay take the same preferences and
		/// overrides, so a value can be taken to the display units and back.
		/// </summary>
		double ConvertToDisplay( double value, IVariablePreferences preferences, VariableOverrideCollection overrides = null );

		/// <summary>
		/// Takes explicit display units in place of the ones picked by the overrides.
		/// </summary>
		double ConvertToDisplay( double value, ValueSettings displayUnits, IVariablePreferences preferences );

		double ConvertFromDisplay( double value, IVariablePreferences preferences, VariableOverrideCollection overrides = null );

		double ConvertFromDisplay( double value, ValueSettings displayUnits,
			IVariablePreferences preferences );

		/// <summary>
		/// Returns nothing, so the converted numbers are written back into values. Only the first
		/// count entries are part of the call.
		/// </summary>
		void ConvertToDisplay( double[] values, int count, IVariablePreferences preferences, VariableOverrideCollection overrides = null );

		/// <summary>
		/// Writes back into values like the ConvertToDisplay array overload. Only the first count
		/// entries are part of the call.
		/// </summary>
		void ConvertFromDisplay( double[] values, int count, IVariablePreferences preferences, VariableOverrideCollection overrides = null );

		void ConvertFromDisplay( double[] values, int count, ValueSettings displayUnits,
			IVariablePreferences preferences );

		#region Events handling

		/// <summary>
		/// Event that gets called when variable is changed
		/// </summary>
		event EventHandler<VariableEventArgs> VariableChanged;

		/// <summary>
		/// gets a list of alternative units
		/// </summary>
		/// <param name="cultureInfo"></param>
		/// <param name="whichUnits"></param>
		/// <returns></returns>
		ReadOnlyCollection<AlternativeUnit> GetAvailableUnits( CultureInfo cultureInfo, AvailableUnitsTypes whichUnits );

		/// <summary>
		/// Returns whether this variable is of switch text.
		/// </summary>
		bool IsSwitchText { get; }

		/// <summary>
		/// Returns true if this variable is a variable list. This is synonymous with IsSwitchText, 
		/// except for user-defined variable lists (below). 
		/// </summary>
		bool IsVariableList { get; }

		/// <summary>
		/// Returns the minimum range for the variable
		/// 1. if the parameter is a variable list, it returns the number of elements in the variable list
		/// 2. If the parameter is a standard variable, it will throw an exception. A standard variable has a range from MinRange to MaxRange 
		/// determined by the device and hence having this method returning a minimum value is not meaningful. Use the .net Datatype.Minimum instead.
		/// 3. If the parameter is a user-defined variable list, it returns the number of elements in the variable list
		/// 4. If the parameter is a user-defined variable, it returns the user defined range minimum
		/// </summary>
		object MinRange { get; }

		/// <summary>
		/// Returns the maximum range for the variable
		/// 1. if the parameter is a variable list, it returns the number of elements in the variable list
		/// 2. If the parameter is a standard variable, it will throw an exception. A standard variable has a range from MinRange to MaxRange 
		/// determined by the device and hence having this method returning a maximum value is not meaningful. Use the .net Datatype.Maximum instead.
		/// 3. If the parameter is a user-defined variable list, it returns the number of elements in the variable list
		/// 4. If the parameter is a user-defined variable, it returns the user defined range maximum
		/// </summary>
		object MaxRange { get; }

		/// <summary>
		/// Get the list of switch text for a variable.
		/// </summary>
		/// <param name="preferences"></param>
		/// <param name="variableOverrides"></param>
		/// <returns></returns>
		string[] GetSwitchText( IVariablePreferences preferences, VariableOverrideCollection variableOverrides );

		/// <summary>
		/// returns id of the variable details object, which is separate from the variable's text
		/// </summary>
		/// <returns></returns>
		List<Guid> GetVariableIds();

		#endregion

		#region IVariableText passthroughs

		/// <summary>
		/// The members below repeat those of the variable's text object.
		/// </summary>
		string Name
		{
			get;
			set;
		}

		string SymbolicName
		{
			get;
			set;
		}

		string ShortName
		{
			get;
			set;
		}

		string GetEnglishName();
		string[] GetEnglishSwitchText();
		/// <summary>
		/// Takes a single index, where the GetSwitchText above returns the whole list.
		/// </summary>
		string GetSwitchText( int value, IVariablePreferences preferences, VariableOverrideCollection variableOverrides );

		#endregion
	}
}
