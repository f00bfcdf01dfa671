namespace CalroVex.Asphalt
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Forms;
	using CalroVex.CommonComponents.ApplicationSupport;
	using CalroVex.CommonComponents.General;
	using static CalroVex.CommonComponents.General.DoubleFormatter;
	using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
	using CalroVex.CommonComponents.Variables;
	using CalroVex.Utils;

	/// <summary>
	///  This is a public class for variable support. It provides essential access to variables in the system. The methods within manage more advanced topics
	///  such as variable display
	/// </summary>
	public class AsphaltVariableSupport
	{
		#region Member Fields

		/// <summary>
		/// Display precision for temperatures, in decimal places.
		/// </summary>
		public const int TemperatureNumberOfDecimalPlaces = 1;
		/// <summary>
		/// Display precision for gaps, in decimal places.
		/// </summary>
		public const int GapNumberOfDecimalPlaces = 3;

		/// <summary>
		/// Cache of name lookups shared by every caller; entries are only added, never removed, so
		/// a variable found once keeps being returned even after the handler is re-created.
		/// </summary>
		private static readonly Dictionary<string, IVariableDisplay> VariablesFromTypeId = new Dictionary<string, IVariableDisplay>();
		private static readonly AsphaltVariableSupport SingleInstance = new AsphaltVariableSupport();
		private FullVariablesHandler _variablesHandler;

		#endregion Member Fields

		#region Constructors

		/// <summary>
		///  Standard private constructor required for the singleton pattern
		/// </summary>
		private AsphaltVariableSupport()
		{
		}

		#endregion Constructors

		#region Initialization Methods

		/// <summary>
		///  Singleton
		/// </summary>
		public static AsphaltVariableSupport Instance => SingleInstance;

		/// <summary>
		///  Singleton for the variable handler
		/// </summary>
		public IVariablesHandler VariablesHandler => _variablesHandler;

		/// <summary>
		/// Required to call this first
		/// </summary>
		public void InitializeVariablesHandler()
		{
			// Only the first call builds the handler; later calls keep the existing one.
			if (_variablesHandler == null)
			{
				try
				{
					_variablesHandler = new FullVariablesHandler();
				}
				catch (Exception e)
				{
					// The inner exception's message is shown when there is one, since it usually
					// holds the real load failure rather than a wrapper message.
					TAMessageBox.Show(e.InnerException != null ? e.InnerException.Message : e.Message, Properties.Resources.FailedToLoadUserVariables, MessageBoxIcon.Error);
					// Rethrown after the message so startup stops; the handler stays null, so a
					// later call will try again.
					throw;
				}
			}
		}

		/// <summary>
		///  Provides the variable handler with a reference to a specific instrument type so that it can do settings specific to that instrument
		/// </summary>
		/// <param name="instrument">the instrument in question</param>
		public void InitializeVariablesHandlerForInstrument(IInstrument instrument)
		{
			// Instrument preferences go in first, so the gap and strain units set next always take
			// precedence over whatever the instrument chose.
			if (instrument is IInstrumentDataSupport instDataSupport)
			{
				instDataSupport.SetInstrumentVariablePreferences(_variablesHandler.VariablePreferences);
			}

			// This method assumes InitializeVariablesHandler has already succeeded; with a null
			// handler this line throws.
			_variablesHandler.VariablePreferences["Gap"] = "millimetres";
			_variablesHandler.VariablePreferences["Strain"] = "percent";
			// System overrides hold display names and the stress magnitude; user overrides hold
			// the precision and number format settings.
			var systemOverrides = new VariableOverrideCollection();
			var userOverrides = new VariableOverrideCollection();

			AddPrecisionKiloVariableOverride(userOverrides, new Guid("3413a88f-f4db-4072-be21-6935da7eebf8"), DoubleFormat.EngineeringNotation, 3);
			AddNameOverride(systemOverrides, VariableConstants.GStar, "G*");

			AddPrecisionVariableOverride(userOverrides, new Guid("d09dea6b-168f-4b02-90de-2ec0711a0db9"), DoubleFormat.Fixed, 3);
			AddPrecisionVariableOverride(userOverrides, new Guid("db8c0821-43eb-4910-b1f5-8212b5661514"), DoubleFormat.EngineeringNotation, 3);

			AddNameOverride(systemOverrides, VariableConstants.GStarOverSinDelta, Properties.Resources.GStarOverSinDelta);
			AddNameOverride(systemOverrides, VariableConstants.GStarSinDelta, Properties.Resources.GStarSinDelta);
			AddPrecisionVariableOverride(userOverrides, new Guid("4c4032e3-4ee1-49f6-849d-26d0df95b8bb"), DoubleFormat.Fixed, 3);

			AddPrecisionVariableOverride(userOverrides, new Guid("db77841c-ddfc-4009-8a59-48b8efc2ea09"), DoubleFormat.Fixed, 1);

			AddPrecisionVariableOverride(userOverrides, new Guid("5cb6dc78-3e0a-4c6e-9204-dbca0af81206"), DoubleFormat.Fixed, 1);
			// The last argument selects group index 1 of an array variable, whereas the other
			// calls use the default index 0.
			AddPrecisionVariableOverride(userOverrides, new Guid("2ceed243-ac18-4792-9dc0-84c0c7ba878c"), DoubleFormat.Fixed, 1, 1);

			AddPrecisionVariableOverride(userOverrides, new Guid("e4c13835-c42a-4835-83b7-71b484a05348"), DoubleFormat.Fixed, 1);

			AddNameOverride(systemOverrides, VariableConstants.Delta, Properties.Resources.ShortNameDelta);
			// Oscillatory stress is shown in kilo units with two fixed decimals, so a value of
			// 1234.5 reads as about 1.23 k.
			AddPrecisionKiloVariableOverride(systemOverrides, VariableConstants.OscillatoryStress, DoubleFormat.Fixed, 2);

			AddPrecisionVariableOverride(userOverrides, new Guid("5cf919e1-4d45-477d-be4c-34435064072a"), DoubleFormat.Fixed, 2);
			// Both collections are assigned before LoadSettings so that loading the defaults
			// applies these overrides.
			_variablesHandler.SystemOverrides = systemOverrides;
			_variablesHandler.UserOverrides = userOverrides;

			_variablesHandler.LoadSettings(VariablesHandlerSettingsType.AllDefaults, null);
		}

		#endregion Initialization Methods

		#region Variable Support Methods

		/// <summary>
		/// Searches for a variable matching the variable ID
		/// </summary>
		/// <param name="variableName">The variable type ID to search for</param>
		/// <returns>Null if not found</returns>
		public IVariableDisplay FindVariable(string variableName)
		{
			// Cached results are returned straight away; misses are not cached, so an unknown name
			// is searched again on every call.
			if (VariablesFromTypeId.ContainsKey(variableName))
			{
				return VariablesFromTypeId[variableName];
			}

			IVariableDisplay variable = null;
			// Lookup by name needs the handler to implement IVariablesHandlerType; when it does
			// not, or before initialization, the result is null.
			if (VariablesHandler is IVariablesHandlerType handler)
			{
				variable = handler.FindVariableWithTypeId(variableName);

				// Keep the variables available for quick queries later
				if (variable != null)
				{
					VariablesFromTypeId.Add(variableName, variable);
				}
			}

			return variable;
		}

		/// <summary>
		/// Searches for a variable matching the ID of interest
		/// </summary>
		/// <param name="variableId">The ID to search for</param>
		/// <returns>null if not found</returns>
		public IVariableDisplay FindVariable(Guid variableId)
		{
			// Returns null before the handler is initialized, rather than throwing.
			return VariablesHandler?.GetVariable(variableId);
		}

		/// <summary>
		/// Provided the variable, formats the value as a string, using the current preferences and system overrides.
		/// </summary>
		/// <param name="value">The value to format</param>
		/// <param name="variable">The IVariableDisplay to use for the formatting.</param>
		/// <returns>The value as a properly formatted string. Returns string.Empty if the value or variable are invalid.</returns>
		public string FormatValueOnly(double value, IVariableDisplay variable)
		{
			// process it
			string returnValue = string.Empty;
			// NaN or a null variable gives an empty string, so callers can show a blank cell.
			if (!double.IsNaN(value) && variable != null)
			{
				// Formatting takes its preferences from the application-wide handler, not from
				// this instance, so ApplicationHelper must be set up already.
				IVariablesHandler handler = ApplicationHelper.VariablesHandler;
				// Unlike FormatValueAndUnits, this applies the system overrides, so overridden
				// precision shows here.
				returnValue = variable.Format(value, handler.VariablePreferences, handler.SystemOverrides);
			}

			return returnValue;
		}

		/// <summary>
		/// Provided the variable ID, formats the value as a string, using the current preferences and system overrides.
		/// </summary>
		/// <param name="value">The value to format</param>
		/// <param name="variableId">Variable ID to use for the formatting.</param>
		/// <returns>The value as a properly formatted string. Returns string.Empty if the value or variable are invalid or cannot be found.</returns>
		public string FormatValueOnly(double value, Guid variableId)
		{
			var returnValue = string.Empty;
			if (!double.IsNaN(value))
			{
				IVariableDisplay variable = FindVariable(variableId);
				if (variable != null)
				{
					IVariablesHandler handler = ApplicationHelper.VariablesHandler;
					returnValue = variable.Format(value, handler.VariablePreferences, handler.SystemOverrides);
				}
			}

			return returnValue;
		}

		/// <summary> Provided the variable and its value, formats and returns the value and units strings.</summary>
		/// <param name="value">The value to display</param>
		/// <param name="variable">The variable for the value. If null, will return empty string</param>
		/// <returns>Empty string if the variable is invalid; otherwise, the formatted value and units</returns>
		public string FormatValueAndUnits(double value, IVariableDisplay variable)
		{
			var returnValue = string.Empty;

			// check the parameters
			if (VariablesHandler != null && variable != null)
			{
				// Only preferences are passed, so system overrides are not applied here, and the
				// value may have a different precision from FormatValueOnly.
				returnValue = variable.Format(value, VariablesHandler.VariablePreferences);
				var unitsString = variable.GetCurrentUnits(VariablesHandler.VariablePreferences);
				// Unitless variables get no trailing space.
				if (!string.IsNullOrEmpty(unitsString))
				{
					returnValue += " " + unitsString;
				}
			}

			return returnValue;
		}

		/// <summary> Provided the variable and its value, formats and returns the value and units strings.</summary>
		/// <param name="value">The value to display</param>
		/// <param name="variableId">The ID of the variable for the value.</param>
		/// <returns>Empty string if the variable cannot be found; otherwise, the formatted value and units</returns>
		public string FormatValueAndUnits(double value, Guid variableId)
		{
			var returnValue = string.Empty;

			// check the parameters
			var variable = FindVariable(variableId);
			if (variable != null)
			{
				returnValue = FormatValueAndUnits(value, variable);
			}

			return returnValue;
		}

		/// <summary>
		/// Creates a formatted string representing a standard, system-based representation of a variable
		/// </summary>
		/// <param name="messageFormat">Format string containing a {0} into which the scalar's value + units will be placed.  Formatting will trim extra spaces</param>
		/// <param name="value">Value to format</param>
		/// <param name="scalarId">Scalar ID to use for variable details</param>
		/// <returns>Formatted string, or Unknown Scalar string + scalar ID if not valid</returns>
		public string MakeValueMessage(string messageFormat, double value, Guid scalarId)
		{
			string valueString = string.Empty;
			ScalarDefinition scalarDefinition = ScalarManager2.Instance.GetScalarDefinition(scalarId);
			// When the scalar is unknown or the handler is missing, valueString stays empty and
			// the message is returned without a value.
			if (scalarDefinition != null && VariablesHandler != null)
			{
				IVariableDisplay variable = FindVariable(scalarDefinition.VariableId);
				if (variable != null)
				{
					valueString = FormatValueAndUnits(value, variable);
				}
				else
				{
					// The scalar is known but has no matching variable, so its ID is put in the
					// message to help with diagnosis.
					valueString = Properties.Resources.AsphaltVariableSupport_MakeValueMessage_Unknown_scalar_ + scalarId;
				}
			}

			// Trim removes padding left by an empty valueString, for example "Gap: {0} " becomes
			// "Gap:".
			return string.Format(messageFormat, valueString).Trim();
		}

		#endregion Variable Support Methods

		#region Helpers

		/// <summary>
		/// Convenience method to add a custom variable override for the specified variable ID
		/// </summary>
		/// <param name="overrides">Collection of variable overrides to modify</param>
		/// <param name="variableId">Variable ID to change</param>
		/// <param name="numberFormat">Format to use when formatting the value</param>
		/// <param name="precision">Decimal precision to use</param>
		/// <param name="index">Group index of array values to apply</param>
		private void AddPrecisionVariableOverride(VariableOverrideCollection overrides, Guid variableId, DoubleFormat numberFormat, int precision, int index = 0)
		{
			var newOverride = MakePrecisionVariableOverride(variableId, numberFormat, precision, index);

			overrides.AddOverride(newOverride, AllowDuplicateIds.No);
		}

		/// <summary>
		/// Convenience method to add a custom variable override for the specified variable ID
		/// </summary>
		/// <param name="overrides">Collection of variable overrides to modify</param>
		/// <param name="variableId">Variable ID to change</param>
		/// <param name="name">The display name to use for the variable</param>
		private void AddNameOverride(VariableOverrideCollection overrides, Guid variableId, string name)
		{
			// A null or empty name adds nothing, so a missing resource string leaves the default
			// name in place.
			if (!string.IsNullOrEmpty(name))
			{
				// Adding to an existing override lets a name join precision settings already added
				// for the same ID in the same collection.
				var existing = overrides.Find(variableId);
				if (existing == null)
				{
					existing = new VariableOverride(variableId);
					overrides.AddOverride(existing, AllowDuplicateIds.No);
				}

				// The preferences are cloned, so the setting is tied to the preferences as they
				// are now; later changes to the live preferences do not alter it.
				existing.AddSetting(OverrideSetting.DisplayName, _variablesHandler.VariablePreferences.Clone(), name);
			}
		}

		/// <summary>
		/// Convenience method to add a custom kilo variable override for the specified variable ID
		/// </summary>
		/// <param name="overrides">Collection for the new variable overrides</param>
		/// <param name="variableId">Variable ID to change</param>
		/// <param name="numberFormat">Format to use when formatting the value</param>
		/// <param name="precision">Decimal precision to use</param>
		/// <param name="index">Group index of array values to apply</param>
		private void AddPrecisionKiloVariableOverride(VariableOverrideCollection overrides, Guid variableId, DoubleFormat numberFormat, int precision, int index = 0)
		{
			var newOverride = MakePrecisionVariableOverride(variableId, numberFormat, precision, index);

			// add the k multiplier to it
			newOverride.AddSetting(OverrideSetting.PreferredUnitMagnitude, 6); // set to "k"

			overrides.AddOverride(newOverride, AllowDuplicateIds.No);
		}

		/// <summary>
		/// Make a variable override with the specified settings.
		/// </summary>
		/// <param name="variableId">Variable ID to change</param>
		/// <param name="numberFormat">Format to use when formatting the value</param>
		/// <param name="precision">Decimal precision to use</param>
		/// <param name="index">Group index of array values to apply</param>
		private VariableOverride MakePrecisionVariableOverride(Guid variableId, DoubleFormat numberFormat, int precision, int index = 0)
		{
			VariableOverride newOverride = new VariableOverride(variableId);
			// Each setting gets its own clone, so the two settings do not share one preferences
			// object.
			newOverride.AddSetting(OverrideSetting.Precision, _variablesHandler.VariablePreferences.Clone(), precision);
			newOverride.AddSetting(OverrideSetting.OutputStyle, _variablesHandler.VariablePreferences.Clone(), (int)numberFormat);
			return newOverride;
		}

		#endregion Helpers
	}
}
