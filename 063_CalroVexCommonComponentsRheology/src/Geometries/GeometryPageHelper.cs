using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Properties;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.RheologyGeneral.Geometries
{
	/// <summary>
	/// This class provides static methods useful for help pages that display and
	/// allow editing of the dimensions, miscellaneous values, or other parameters of a geometry.
	/// </summary>
	public class GeometryPageHelper
	{
		#region Copying from Geometry

		/// <summary>
		/// Copies the specific dimension from the geometry and formats it using 
		/// the current preferences and units into the text box.
		/// </summary>
		/// <param name="valueControl">The text control to store the dimension into</param>
		/// <param name="dimension">The dimension to copy</param>
		/// <param name="pageSettings">The page settings for the geometry page</param>
		/// <param name="toolTip">Not used</param>
		public static void CopyDimensionFromGeometry(TextBox valueControl, GeometryParameterDefinition dimension, GeometryPageSettings pageSettings, ToolTip toolTip)
		{
			CheckParameter.ForNull(pageSettings, null); ;
			CheckParameter.ForNull(valueControl, null);

			// get the variable to display
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(dimension.VariableId);

			// display the value from the geometry
			valueControl.Text = FormatValue(variable, pageSettings.Geometry.GetDimension(dimension.ScalarId), pageSettings);
		}
		/// <summary>
		/// Copies the specific dimension from the geometry and formats it using 
		/// the current preferences and units into the text box.
		/// </summary>
		/// <param name="valueControl">The text control to store the dimension into</param>
		/// <param name="unitsControl">The label control in which to store the units (can be null)</param>
		/// <param name="dimension">The dimension to copy</param>
		/// <param name="pageSettings">The page settings for the geometry page</param>
		/// <param name="toolTip">on optional tool tip that will be set if not null</param>
		public static void CopyDimensionFromGeometry(TextBox valueControl, Label unitsControl, GeometryParameterDefinition dimension, GeometryPageSettings pageSettings, ToolTip toolTip)
		{
			CheckParameter.ForNull(pageSettings, null); ;
			CheckParameter.ForNull(valueControl, null);

			// get the variable to display
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(dimension.VariableId);

			// display the value from the geometry
			valueControl.Text = FormatValue(variable, pageSettings.Geometry.GetDimension(dimension.ScalarId), pageSettings);

			// display the units and set the tool tip
			string units = SetUnitsText(unitsControl, pageSettings, variable);
			SetToolTip(valueControl, toolTip, dimension, variable, units, pageSettings);
		}


		/// <summary>
		/// Copies the specified default value to the given text editor using the 
		/// default variable for the given dimension.
		/// </summary>
		/// <param name="valueControl">The control to set the value in</param>
		/// <param name="value">The value to display</param>
		/// <param name="dimension">The dimension for the value (as it doesn't come from the geometry)</param>
		/// <param name="pageSettings">The page settings</param>
		public static void CopyDefaultValue(TextBox valueControl, double value, GeometryParameterDefinition dimension, GeometryPageSettings pageSettings)
		{
			CheckParameter.ForNull(pageSettings, null); ;
			CheckParameter.ForNull(valueControl, null);

			// get the variable to display
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(dimension.VariableId);

			// display the value from the geometry
			valueControl.Text = FormatValue(variable, value, pageSettings);
		}

		/// <summary>
		/// Sets the units text in the given unit control
		/// </summary>
		/// <param name="unitsControl">The control to set the units value in (or null if not used)</param>
		/// <param name="pageSettings">The page settings to provide the preferences</param>
		/// <param name="variable">The variable providing the units</param>
		private static string SetUnitsText(Label unitsControl, GeometryPageSettings pageSettings, IVariableDisplay variable)
		{
			// display the units
			string units = variable.GetCurrentUnits(pageSettings.Preferences);

			// set the units text
			if (unitsControl != null)
				unitsControl.Text = (units.Length > 0) ? variable.GetCurrentUnits(pageSettings.Preferences) : string.Empty;

			return units;
		}

		/// <summary>
		/// sets the tool tip for the given dimension
		/// </summary>
		/// <param name="valueControl">The control get the tool tip</param>
		/// <param name="toolTip">The tool tip to set</param>
		/// <param name="dimension">The dimension definition</param>
		/// <param name="variable">The variable to display</param>
		/// <param name="units">The units text to display (as formatted string)</param>
		/// <param name="pageSettings">The page settings</param>
		private static void SetToolTip(Control valueControl, ToolTip toolTip, GeometryParameterDefinition dimension, 
										IVariableDisplay variable, string units, GeometryPageSettings pageSettings)
		{
			// set the tool tip
			if (toolTip != null)
			{
				// The values start at zero, so if a limit record supplies no minimum or maximum,
				// zero is what the tooltip shows.
				double minimumValue = 0.0;
				double maximumValue = 0.0;
				LimitsRecord.LimitsFlags limitsFlags = 0;
				// Limits held by the geometry take precedence over those in the definition. If
				// HasLimit is true but GetLimits returns null, the flags stay zero, so the tooltip
				// shows "greater than or equal" to zero.
				if (pageSettings.Geometry.HasLimit(dimension.ScalarId))
				{
					LimitsRecord limits = pageSettings.Geometry.GetLimits(dimension.ScalarId);
					if (limits != null)
					{
						limits.GetLimit(LimitCheck.LoError, out minimumValue);
						limits.GetLimit(LimitCheck.HiError, out maximumValue);
						limitsFlags = (LimitsRecord.LimitsFlags)limits.Flags;
					}
				}
				else
				{
					minimumValue = dimension.Minimum;
					maximumValue = dimension.Maximum;
					// Definition limits always get a lower bound; an upper bound is flagged only
					// when the maximum is below double.MaxValue, so an unbounded maximum gives the
					// "greater than" text instead of a range.
					limitsFlags = dimension.LimitsFlags | LimitsRecord.LimitsFlags.LoErr;
					if (maximumValue < double.MaxValue)
						limitsFlags |= LimitsRecord.LimitsFlags.HiErr;
				}

				// With AbsoluteValue the range is symmetric about zero, so the shown minimum is
				// the negated maximum and whatever minimum was read before is discarded. For
				// example, a maximum of 5 displays as the range -5 to 5.
				if ((limitsFlags & LimitsRecord.LimitsFlags.AbsFlag) != 0)
					minimumValue = -maximumValue;
				string minimumValueString = FormatValue(variable, minimumValue, pageSettings);
				string maximumValueString = FormatValue(variable, maximumValue, pageSettings);
				string format;
				if ((limitsFlags & LimitsRecord.LimitsFlags.HiErr) == 0)
					format = (limitsFlags & LimitsRecord.LimitsFlags.GreaterThan) != 0 ? Resources.DimensionGreaterThan : Resources.DimensionGreaterThanOrEqual;
				else
				{
					// The "or zero" wording is used only when ZeroOrGreater is set and the minimum
					// is not negative, because zero already lies inside a range that starts below
					// zero.
					if ((limitsFlags & LimitsRecord.LimitsFlags.ZeroFlag) == 0 || minimumValue < 0)
						format = (limitsFlags & LimitsRecord.LimitsFlags.GreaterThan) != 0 ? Resources.DimensionRangeWithGreaterThan : Resources.DimensionRange;
					else
						format = Resources.DimensionRangeWithZero;
				}
				// The resource formats take the minimum, the maximum and the units, in that order,
				// as arguments 0, 1 and 2.
				toolTip.SetToolTip(valueControl, string.Format(format, minimumValueString, maximumValueString, units));
			}
		}

		/// <summary>
		/// Copies the specified dimension (as int dimensions) and fills the valid combo
		/// box items with applicable values and, depending on the geometry dimension
		/// used in the geometry.
		/// </summary>
		/// <param name="comboBox">The combo box to store the given dimension into</param>
		/// <param name="dimension">The dimension to copy</param>
		/// <param name="pageSettings">The page settings for the geometry page</param>
		public static void CopyDimensionFromGeometry(ComboBox comboBox, GeometryParameterDefinition dimension, 
													GeometryPageSettings pageSettings)
		{
			CheckParameter.ForNull(pageSettings, null);
			CheckParameter.ForNull(comboBox, null);

			// get the variable to display and the variable value
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(dimension.VariableId);

			// check to see if we should add values
			if (comboBox.Items.Count == 0)
			{
				// get the applicable values
				comboBox.BeginUpdate();
				string[] items = variable.GetSwitchText(pageSettings.Preferences, null);
				foreach (string item in items)
					comboBox.Items.Add(item);
				comboBox.EndUpdate();
			}

			int value = (int)pageSettings.Geometry.GetDimension(dimension.ScalarId);
			if (value >= 0 && value < comboBox.Items.Count)
				comboBox.SelectedIndex = value;
		}
		/// <summary>
		/// Updates the combo box selection given values already in place
		/// </summary>
		/// <param name="comboBox">The combo box</param>
		/// <param name="dimension">The dimension</param>
		/// <param name="pageSettings">The page settings</param>
		public static void CopyDimensionFromGeometryNoFill(ComboBox comboBox, GeometryParameterDefinition dimension, 
													GeometryPageSettings pageSettings)
		{
			CheckParameter.ForNull(pageSettings, null);
			CheckParameter.ForNull(comboBox, null);

			int value = (int)pageSettings.Geometry.GetDimension(dimension.ScalarId);
			if (value >= 0 && value < comboBox.Items.Count)
				comboBox.SelectedIndex = value;
		}



		/// <summary>
		/// Copies the specified value dimension and using the valuesToDisplay array
		/// of values as menu values (converting from the variable), and unit text goes
		/// in the units control.
		/// </summary>
		/// <param name="comboBox">The combo box to display the value (and store edits)</param>
		/// <param name="unitsControl">The optional label to display the units</param>
		/// <param name="valuesToDisplay">The values to initialize the combo box</param>
		/// <param name="dimension">The dimension that stores the scalar, variable and limits definition</param>
		/// <param name="pageSettings">The current page settings to find all the work values</param>
		/// <param name="toolTip">on optional tool tip that will be set if not null</param>
		public static void CopyDimensionFromGeometry(ComboBox comboBox, Label unitsControl, double[] valuesToDisplay,
											GeometryParameterDefinition dimension, GeometryPageSettings pageSettings, ToolTip toolTip)
		{
			CheckParameter.ForNull(pageSettings, null);
			CheckParameter.ForNull(comboBox, null);

			// get the variable to display and the variable value
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(dimension.VariableId);
			double value = pageSettings.Geometry.GetDimension(dimension.ScalarId);

			// add in the combo box items and remember if we got a match to the current value
			int matchedIndex = -1;
			comboBox.BeginUpdate();
			// The list is rebuilt on every call, so valuesToDisplay fully replaces any earlier
			// items.
			comboBox.Items.Clear();
			for (int index = 0; index < valuesToDisplay.Length; index++)
			{
				// add the formatted text to the combo box
				comboBox.Items.Add(FormatValue(variable, valuesToDisplay[index], pageSettings));

				// check to see if this is the filter type
				if (ValuesEqual(value, valuesToDisplay[index]))
					matchedIndex = index;
			}
			comboBox.EndUpdate();

			// check for an index selection or not
			if (matchedIndex >= 0)
				comboBox.SelectedIndex = matchedIndex;
			else
				comboBox.Text = FormatValue(variable, value, pageSettings);


			// display the units and set the tool tip
			string units = SetUnitsText(unitsControl, pageSettings, variable);
			SetToolTip(comboBox, toolTip, dimension, variable, units, pageSettings);
		}
		/// <summary>
		/// Handles the SelectedIndexChanged event for the numeric combo box
		/// and sets the specified dimension of the geometry
		/// </summary>
		/// <param name="comboBox">The combo box that generated the selection event</param>
		/// <param name="dimension">The dimension being edited</param>
		/// <param name="pageSettings">The page settings</param>
		public static void NumericComboBoxSelectedIndexChanged(ComboBox comboBox, GeometryParameterDefinition dimension, GeometryPageSettings pageSettings)
		{
			CheckParameter.ForNull(comboBox, null);

			// get the variable to display and the variable value
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(dimension.VariableId);
			// SelectedItem is null when the user types text rather than picking an item, so
			// nothing is written to the geometry in that case.
			string newText = comboBox.SelectedItem as string;
			if (!string.IsNullOrEmpty(newText))
			{
				IVariableParse parse = variable as IVariableParse;
				ValueSettings valueSettings;
				double value;
				NumberParseErrorCode error;
				// The parsed value is in display units and must be converted before it is stored;
				// the geometry holds values in the form that ConvertFromDisplay returns.
				if (parse.TryParse(newText, pageSettings.Preferences, null, out valueSettings, out value, out error))
				{
					// we have a value in the correct text format so store it back in the geometry
					double convertedValue = variable.ConvertFromDisplay(value, valueSettings, pageSettings.Preferences);
					pageSettings.Geometry.SetDimension(dimension.ScalarId, convertedValue);
				}
			}
		}

		/// <summary>
		/// This tolerance is far below any realistic measurement, so in practice the comparison
		/// needs an almost exact match. It is used only to find the combo item that equals the
		/// stored value.
		/// </summary>
		private static bool ValuesEqual(double value1, double value2)
		{
			// A value of 1e-35 only absorbs differences at the very bottom of double precision for
			// numbers close to zero.
			const double Epsilon = 1e-35;
			return (Math.Abs(value1 - value2) < Epsilon);
		}


		/// <summary>
		/// Copies the specific miscellaneous value from the geometry and formats it using 
		/// the current preferences and units into the text box.
		/// </summary>
		/// <param name="valueControl">The text control to store the dimension into</param>
		/// <param name="parameter">The parameter to copy</param>
		/// <param name="pageSettings">The page settings for the geometry page</param>
		/// <param name="toolTip">Not used</param>
		public static void CopyMiscellaneousFromGeometry(TextBox valueControl, GeometryParameterDefinition parameter, GeometryPageSettings pageSettings, ToolTip toolTip)
		{
			CheckParameter.ForNull(pageSettings, null);

			// no need to check for the validity of the Geometry since this will throw an exception
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(parameter.VariableId);
			valueControl.Text = FormatValue(variable, pageSettings.Geometry.GetMiscellaneous(parameter.ScalarId), pageSettings);
		}
		/// <summary>
		/// Copies the specific miscellaneous value from the geometry and formats it using 
		/// the current preferences and units into the text box and unit text into the label.
		/// </summary>
		/// <param name="valueControl">The text control to store the dimension into</param>
		/// <param name="unitsControl">The label control to put the units for the value</param>
		/// <param name="parameter">The parameter to copy</param>
		/// <param name="pageSettings">The page settings for the geometry page</param>
		/// <param name="toolTip">on optional tool tip that will be set if not null</param>
		public static void CopyMiscellaneousFromGeometry(TextBox valueControl, Label unitsControl, GeometryParameterDefinition parameter, GeometryPageSettings pageSettings, ToolTip toolTip)
		{
			CheckParameter.ForNull(pageSettings, null);

			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(parameter.VariableId);
			valueControl.Text = FormatValue(variable, pageSettings.Geometry.GetMiscellaneous(parameter.ScalarId), pageSettings);
			string units = SetUnitsText(unitsControl, pageSettings, variable);
			SetToolTip(valueControl, toolTip, parameter, variable, units, pageSettings);
		}
		/// <summary>
		/// Copies the specific miscellaneous value (must be an int) from the geometry and 
		/// displays in the given combo box. If no items are for the combo, they will be
		/// filled in with the maximum value of the miscellaneous value.
		/// </summary>
		/// <param name="comboBox">The combo box</param>
		/// <param name="parameter">The miscellaneous parameter</param>
		/// <param name="pageSettings">The page settings</param>
		/// <param name="hideItemsOutOfRange">true to hide any items out of range (1 and 2 frequency select)</param>
		public static void CopyMiscellaneousFromGeometry(ComboBox comboBox, GeometryParameterDefinition parameter, GeometryPageSettings pageSettings, bool hideItemsOutOfRange = false)
		{
			CheckParameter.ForNull(pageSettings, null);
			CheckParameter.ForNull(comboBox, null);

			// no need to check for the validity of the Geometry since this will throw an exception
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(parameter.VariableId);

			// check to see if we should add values
			if (comboBox.Items.Count == 0)
			{
				// get the applicable values
				comboBox.BeginUpdate();
				string[] items = variable.GetSwitchText(pageSettings.Preferences, null);

				// if the items are greater than the max value then cut it down - used for 1 and 2 frequency
				if (hideItemsOutOfRange && items.Length > parameter.Maximum+1)
					Array.Resize(ref items, (int)parameter.Maximum+1);

				foreach (string item in items)
					comboBox.Items.Add(item);
				comboBox.EndUpdate();
			}

			// display the value from the geometry
			int value = (int)pageSettings.Geometry.GetMiscellaneous(parameter.ScalarId);
			if (value >= 0 && value < comboBox.Items.Count)
				comboBox.SelectedIndex = value;
		}
		/// <summary>
		/// Updates the combo box selection given values already in place
		/// </summary>
		/// <param name="comboBox">The combo box</param>
		/// <param name="parameter">The parameter</param>
		/// <param name="pageSettings">The page settings</param>
		public static void CopyMiscellaneousFromGeometryNoFill(ComboBox comboBox, GeometryParameterDefinition parameter,
													GeometryPageSettings pageSettings)
		{
			CheckParameter.ForNull(pageSettings, null);
			CheckParameter.ForNull(comboBox, null);

			int value = (int)pageSettings.Geometry.GetMiscellaneous(parameter.ScalarId);
			if (value >= 0 && value < comboBox.Items.Count)
				comboBox.SelectedIndex = value;
		}


		/// <summary>
		/// Copies the factor from the geometry to just the label (no units)
		/// </summary>
		/// <param name="valueControl">The label</param>
		/// <param name="factorDefinition">The factor to be placed in the label</param>
		/// <param name="pageSettings">The page settings</param>
		public static void CopyFactorFromGeometry(Label valueControl, GeometryParameterDefinition factorDefinition, GeometryPageSettings pageSettings)
		{
			CheckParameter.ForNull(pageSettings, null);

			// format the value and copy it to the label
			valueControl.Text = FormatFactor(factorDefinition, pageSettings);
		}
		/// <summary>
		/// Copies the factor from the geometry to the given text box and label controls
		/// </summary>
		/// <param name="nameControl">The label with the name of the factor</param>
		/// <param name="valueControl">The label (not text box - read only) to store the value into</param>
		/// <param name="unitsControl">The label with units of the factor</param>
		/// <param name="factorDefinition">The factor to copy</param>
		/// <param name="pageSettings">The page settings for the geometry page</param>
		public static void CopyFactorFromGeometry(Label nameControl, Label valueControl, Label unitsControl, GeometryParameterDefinition factorDefinition, GeometryPageSettings pageSettings)
		{
			CheckParameter.ForNull(pageSettings, null);

			// get the variable to display
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(factorDefinition.VariableId);

			// display the value from the geometry
			if (nameControl != null)
				nameControl.Text = variable.GetCurrentName(pageSettings.Preferences, "{0}");
			valueControl.Text = FormatValue(variable, pageSettings.Geometry.GetFactor(factorDefinition.ScalarId), pageSettings);

			// display the units
			SetUnitsText(unitsControl, pageSettings, variable);
		}

		/// <summary>
		/// Copies the the factor from the geometry and formats it using 
		/// the current preferences and units into the text boxes.
		/// </summary>
		/// <param name="valueControl">The text control to store the dimension into</param>
		/// <param name="unitsControl">The label control in which to store the units (can be null)</param>
		/// <param name="factorDefinition">The name of the factor being copied</param>
		/// <param name="pageSettings">The page settings for the geometry page</param>
		/// <param name="toolTip">on optional tool tip that will be set if not null</param>
		public static void CopyFactorFromGeometry(TextBox valueControl, Label unitsControl, GeometryParameterDefinition factorDefinition, GeometryPageSettings pageSettings, ToolTip toolTip)
		{
			CheckParameter.ForNull(pageSettings, null);

			// get the variable to display
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(factorDefinition.VariableId);

			// display the value from the geometry
			valueControl.Text = FormatValue(variable, pageSettings.Geometry.GetFactor(factorDefinition.ScalarId), pageSettings);

			// display the units and set the tool tip
			string units = SetUnitsText(unitsControl, pageSettings, variable);
			SetToolTip(valueControl, toolTip, factorDefinition, variable, units, pageSettings);
		}

		/// <summary>
		/// Formats the factor into metric format since geometries need metric and
		/// then places it in the value control
		/// </summary>
		/// <param name="valueControl">The text box control</param>
		/// <param name="factorDefinition">The factor to put in the control</param>
		/// <param name="pageSettings">The page settings</param>
		/// <param name="toolTip">Not used</param>
		public static void CopyFactorFromGeometry(TextBox valueControl, GeometryParameterDefinition factorDefinition, GeometryPageSettings pageSettings, ToolTip toolTip)
		{
			CheckParameter.ForNull(pageSettings, null);

			// format the value and copy it to the text box
			valueControl.Text = FormatFactor(factorDefinition, pageSettings);
		}
		private static string FormatFactor(GeometryParameterDefinition factorDefinition, GeometryPageSettings pageSettings)
		{
			// format the value
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(factorDefinition.VariableId);
			return FormatValue(variable, pageSettings.Geometry.GetFactor(factorDefinition.ScalarId), pageSettings);
		}

		#endregion Copying from Geometry

		#region Validating event handlers
		/// <summary>
		/// Performs the validation when the Validating event happens on a value control
		/// for the given geometry dimension, displaying the error in the error provider if 
		/// not valid.
		/// </summary>
		/// <param name="valueControl">The control holding the value</param>
		/// <param name="dimension">The dimension being validated</param>
		/// <param name="pageSettings">The current page options</param>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">Cancellation arguments to display or hide text</param>
		/// <param name="errorProvider">The error text control</param>
		public static void ValidatingDimension(TextBox valueControl, GeometryParameterDefinition dimension, 
									GeometryPageSettings pageSettings, object sender, System.ComponentModel.CancelEventArgs e, 
									ErrorProvider errorProvider)
		{
			ValidatingDimension(valueControl, valueControl.Text, dimension, pageSettings, sender, e, errorProvider);
		}
		/// <summary>
		/// Performs the validation when the Validating event happens on a value control
		/// for the given geometry dimension, displaying the error in the error provider if 
		/// not valid.
		/// </summary>
		/// <param name="valueControl">The control holding the value</param>
		/// <param name="dimension">The dimension being validated</param>
		/// <param name="pageSettings">The current page options</param>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">Cancellation arguments to display or hide text</param>
		/// <param name="errorProvider">The error text control</param>
		public static void ValidatingDimension(ComboBox valueControl, GeometryParameterDefinition dimension,
									GeometryPageSettings pageSettings, object sender, System.ComponentModel.CancelEventArgs e,
									ErrorProvider errorProvider)
		{
			ValidatingDimension(valueControl, valueControl.Text, dimension, pageSettings, sender, e, errorProvider);
		}

		/// <summary>
		/// Performs the validation when the Validating event happens on a value control
		/// for the given geometry dimension, displaying the error in the error provider if 
		/// not valid.
		/// </summary>
		/// <param name="valueControl">The control holding the value</param>
		/// <param name="text">The text to validate</param>
		/// <param name="dimension">The dimension being validated</param>
		/// <param name="pageSettings">The current page options</param>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">Cancellation arguments to display or hide text</param>
		/// <param name="errorProvider">The error text control</param>
		public static void ValidatingDimension(Control valueControl, string text, GeometryParameterDefinition dimension, 
									GeometryPageSettings pageSettings, object sender, System.ComponentModel.CancelEventArgs e, 
									ErrorProvider errorProvider)
		{
			// make sure valid page settings
			if (pageSettings == null || pageSettings.Geometry == null || pageSettings.VariablesHandler == null || pageSettings.Preferences == null)
				return;

			// check for valid parameters
			CheckParameter.ForNull(text, null);

			// get the variable and try to parse the text
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(dimension.VariableId);
			string errorString = null;
			IVariableParse parse = variable as IVariableParse;
			// Parse failures are split into two cases: text that is not a number, and text with a
			// number but units that cannot be read.
			if (!parse.TryParse(text, pageSettings.Preferences, null, out ValueSettings valueSettings, out double unconvertedValue, out NumberParseErrorCode error))
			{
				errorString = (error == NumberParseErrorCode.InvalidNumber) ? Resources.EnterNumber : Resources.EnterValidUnits;
				e.Cancel = true;
			}
			else
			{
				// convert it to scientific and use the limits
				double valueToCheck = variable.ConvertFromDisplay(unconvertedValue, valueSettings, pageSettings.Preferences);
				RheologyGeometry geometry = pageSettings.Geometry as RheologyGeometry;
				CheckParameter.ForNull(geometry, null);
				if (geometry != null)
				{
					// A single-dimension range failure is reported first; the check across all
					// dimensions runs only if that one passes.
					if (!geometry.ValidateDimension(dimension.ScalarId, valueToCheck, out string outOfRangeText))
					{
						errorString = geometry.MakeOutOfRangeErrorString(outOfRangeText, dimension, pageSettings, variable);
						e.Cancel = true;
					}
					else
					{
						// now see if the values are all valid
						ScalarBucket testScalars = geometry.DimensionsBucket.Clone() as ScalarBucket;
						CheckParameter.ForAsFailure(testScalars, null);
						testScalars[dimension.ScalarId].SetValue(valueToCheck);
						if (!geometry.ValidateDimensions(testScalars, out string allValidatedErrorString))
						{
							errorString = allValidatedErrorString;
							e.Cancel = true;
						}
					}
				}
			}

			// set the text, no need to check visibility since SetError does that
			errorProvider.SetError((Control)sender, errorString);
		}

		/// <summary>
		/// Validates the entered text (during the Validated event time) and returns
		/// true if the geometry is modified and requires a calibration reset
		/// </summary>
		/// <param name="valueControl">The control that was edited</param>
		/// <param name="dimension">The dimension being set</param>
		/// <param name="pageSettings">The page settings</param>
		/// <returns>true if the geometry has changes - requiring a calibration reset</returns>
		public static bool ValidatedDimension(TextBox valueControl, GeometryParameterDefinition dimension,
												GeometryPageSettings pageSettings)
		{
			return ValidatedDimension(valueControl.Text, dimension, pageSettings);
		}
		/// <summary>
		/// Validates the entered text (during the Validated event time) and returns
		/// true if the geometry is modified and requires a calibration reset
		/// </summary>
		/// <param name="valueControl">The control that was edited</param>
		/// <param name="dimension">The dimension being set</param>
		/// <param name="pageSettings">The page settings</param>
		/// <returns>true if the geometry has changes - requiring a calibration reset</returns>
		public static bool ValidatedDimension(ComboBox valueControl, GeometryParameterDefinition dimension,
												GeometryPageSettings pageSettings)
		{
			return ValidatedDimension(valueControl.Text, dimension, pageSettings);
		}
		/// <summary>
		/// Validates the entered text (during the Validated event time) and returns
		/// true if the geometry is modified and requires a calibration reset
		/// </summary>
		/// <param name="text">The text string that was validated</param>
		/// <param name="dimension">The dimension being set</param>
		/// <param name="pageSettings">The page settings</param>
		/// <returns>true if the geometry has changes - requiring a calibration reset</returns>
		public static bool ValidatedDimension(string text, GeometryParameterDefinition dimension,
												GeometryPageSettings pageSettings)
		{
			// read the value from the text box
			bool requiresCalibrationReset = false;
			// Text that cannot be parsed leaves the geometry unchanged and reports that no
			// recalibration is needed; rejecting bad text is left to the Validating handler.
			if (ReadValueFromText(text, dimension, pageSettings, out double value))
			{
				// make sure valid page settings
				if (pageSettings.Geometry != null)
				{
					// get the value and return if there is a change that requires calibration reset
					if (!DoubleRange.AreValuesEqual(pageSettings.Geometry.GetDimension(dimension.ScalarId), value))
					{
						// if so set the value into the geometry and remember to return true
						requiresCalibrationReset = true;
						pageSettings.Geometry.SetDimension(dimension.ScalarId, value);
					}
				}
			}

			return requiresCalibrationReset;
		}


		/// <summary>
		/// Performs the validation when the Validating event happens on a value control
		/// for the given geometry miscellaneous parameter, displaying the error in the error provider if 
		/// not valid.
		/// </summary>
		/// <param name="valueControl">The control holding the value</param>
		/// <param name="parameter">The parameter being validated</param>
		/// <param name="pageSettings">The current page options</param>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">Cancellation arguments to display or hide text</param>
		/// <param name="errorProvider">The error text control</param>
		public static void ValidatingMiscellaneous(TextBox valueControl, GeometryParameterDefinition parameter,
									GeometryPageSettings pageSettings, object sender, System.ComponentModel.CancelEventArgs e, 
									ErrorProvider errorProvider)
		{
			// now perform the validation
			ValidatingValue(valueControl, parameter, pageSettings, sender, e, errorProvider);
		}
		/// <summary>
		/// Validates the entered text (during the Validated event time) and returns
		/// true if the geometry is modified and requires a calibration reset
		/// </summary>
		/// <param name="valueControl">The control that was edited</param>
		/// <param name="parameter">The miscellaneous parameter being set</param>
		/// <param name="pageSettings">The page settings</param>
		/// <returns>true if the geometry has changes - requiring a calibration reset</returns>
		public static bool ValidatedMiscellaneous(TextBox valueControl, GeometryParameterDefinition parameter,
												GeometryPageSettings pageSettings)
		{
			// read the value from the text box
			bool requiresCalibrationReset = false;
			// The value is written back only if it differs from the stored one, and the return
			// value signals that recalibration is needed.
			if (ReadValueFromTextBox(valueControl, parameter, pageSettings, out double value))
			{
				// get the value and return if there is a change that requires calibration reset
				if (!DoubleRange.AreValuesEqual(pageSettings.Geometry.GetMiscellaneous(parameter.ScalarId), value))
				{
					// if so set the value into the geometry and remember to return true
					pageSettings.Geometry.SetMiscellaneous(parameter.ScalarId, value);
					requiresCalibrationReset = true;
				}
			}

			return requiresCalibrationReset;
		}



		/// <summary>
		/// Performs the validation when the Validating event happens on a value control
		/// for the given geometry factor, displaying the error in the error provider if 
		/// not valid.
		/// </summary>
		/// <param name="valueControl">The control holding the value</param>
		/// <param name="parameter">The parameter being validated</param>
		/// <param name="pageSettings">The current page options</param>
		/// <param name="sender">The control that sent the event</param>
		/// <param name="e">Cancellation arguments to display or hide text</param>
		/// <param name="errorProvider">The error text control</param>
		public static void ValidatingFactor(TextBox valueControl, GeometryParameterDefinition parameter,
									GeometryPageSettings pageSettings, object sender, System.ComponentModel.CancelEventArgs e, 
									ErrorProvider errorProvider)
		{
			// now perform the validation
			ValidatingValue(valueControl, parameter, pageSettings, sender, e, errorProvider);
		}

		/// <summary>
		/// Performs the validating event for any named value (miscellaneous, dimensions, factor) 
		/// using the name value settings
		/// </summary>
		/// <param name="valueControl">The text box to validate</param>
		/// <param name="parameter">The parameter that the text box represents</param>
		/// <param name="pageSettings">The page settings (to access preferences and geometry)</param>
		/// <param name="sender">The sender of the validating event</param>
		/// <param name="e">The cancellable event args determine where to cancel</param>
		/// <param name="errorProvider">The error provider for validation errors</param>
		private static void ValidatingValue(TextBox valueControl, GeometryParameterDefinition parameter,
									GeometryPageSettings pageSettings, object sender, System.ComponentModel.CancelEventArgs e, 
									ErrorProvider errorProvider)
		{
			// make sure valid page settings
			if (pageSettings == null || pageSettings.Geometry == null || pageSettings.VariablesHandler == null || pageSettings.Preferences == null)
				return;

			// get the variable and try to parse the text
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(parameter.VariableId);
			string errorString = null;
			IVariableParse parse = variable as IVariableParse;
			if (!parse.TryParse(valueControl.Text, pageSettings.Preferences, null, out ValueSettings valueSettings, out double unconvertedValue, out NumberParseErrorCode error))
			{
				errorString = (error == NumberParseErrorCode.InvalidNumber) ? Resources.EnterNumber : Resources.EnterValidUnits;
				e.Cancel = true;
			}
			else
			{
				// Unlike dimensions, miscellaneous values and factors are checked only against the
				// definition limits; any limits held by the geometry are not consulted here.
				double minimum = parameter.Minimum;
				double maximum = parameter.Maximum;
				if((parameter.LimitsFlags & LimitsRecord.LimitsFlags.AbsFlag) != 0)
					minimum = -parameter.Maximum;

				// convert the value to metric and see if in range
				double convertedValue = variable.ConvertFromDisplay(unconvertedValue, valueSettings, pageSettings.Preferences);
				if(convertedValue < minimum || convertedValue > maximum)
				{
					// check to see if zero value
					if((parameter.LimitsFlags & LimitsRecord.LimitsFlags.ZeroFlag) == 0 || Math.Abs(convertedValue) > 1e-35)
					{
						// display the range
						string format;
						// The "or zero" message is used only when zero is an extra allowed value,
						// meaning the flag is set and the minimum is not negative.
						if((parameter.LimitsFlags & LimitsRecord.LimitsFlags.ZeroFlag) == 0 || minimum < 0.0)
							format = Resources.EnterNumberRange;
						else
							format = Resources.EnterNumberRangeWithZero;
						string minimumValueString = FormatValue(variable, minimum, pageSettings);
						string maximumValueString = FormatValue(variable, maximum, pageSettings);
						string unitsText = variable.GetCurrentUnits(pageSettings.Preferences);
						errorString = string.Format(format, minimumValueString, maximumValueString, unitsText);
						e.Cancel = true;
					}
				}
			}

			// set the text, no need to check visibility since SetError does that
			errorProvider.SetError((Control)sender, errorString);
		}


		/// <summary>
		/// Validates the entered text (during the Validated event time) and returns
		/// true if the geometry is modified and requires a calibration reset
		/// </summary>
		/// <param name="valueControl">The control that was edited</param>
		/// <param name="parameter">The factor being set</param>
		/// <param name="pageSettings">The page settings</param>
		/// <returns>true if the geometry has changes - requiring a calibration reset</returns>
		public static bool ValidatedFactor(TextBox valueControl, GeometryParameterDefinition parameter,
												GeometryPageSettings pageSettings)
		{
			// read the value from the text box
			bool requiresCalibrationReset = false;
			if (ReadValueFromTextBox(valueControl, parameter, pageSettings, out double value))
			{
				// get the value and return if there is a change that requires calibration reset
				if (!DoubleRange.AreValuesEqual(pageSettings.Geometry.GetFactor(parameter.ScalarId), value))
				{
					// if so set the value into the geometry and remember to return true
					requiresCalibrationReset = true;
					pageSettings.Geometry.SetFactor(parameter.ScalarId, value);
				}
			}

			return requiresCalibrationReset;
		}
		#endregion Validating event handlers

		#region Low level parsing/conversion
		/// <summary>
		/// Gets the combo box text and converts it to a converted value consistent
		/// with the variable object given
		/// </summary>
		/// <param name="valueControl">The combo box with the text</param>
		/// <param name="parameter">The parameter being read</param>
		/// <param name="pageSettings">The page settings</param>
		/// <param name="value">The value read</param>
		/// <returns>true read success</returns>
		public static bool ReadValueFromComboBox(ComboBox valueControl, GeometryParameterDefinition parameter,
												GeometryPageSettings pageSettings, out double value)
		{
			return ReadValueFromText(valueControl.Text, parameter, pageSettings, out value);
		}

		/// <summary>
		/// Gets the text box text and converts it to a converted value consistent
		/// with the variable given
		/// </summary>
		/// <param name="valueControl">The text box</param>
		/// <param name="parameter">The parameter being read</param>
		/// <param name="pageSettings">The page settings</param>
		/// <param name="value">The value read</param>
		/// <returns>true read success</returns>
		public static bool ReadValueFromTextBox(TextBox valueControl, GeometryParameterDefinition parameter,
												GeometryPageSettings pageSettings, out double value)
		{
			return ReadValueFromText(valueControl.Text, parameter, pageSettings, out value);
		}

		/// <summary>
		/// Gets the specified text and converts it to a converted value consistent
		/// with the variable given
		/// </summary>
		/// <param name="text">The text being read</param>
		/// <param name="parameter">The parameter being read</param>
		/// <param name="pageSettings">The page settings</param>
		/// <param name="value">The value read</param>
		/// <returns>true read success</returns>
		public static bool ReadValueFromText(string text, GeometryParameterDefinition parameter,
												GeometryPageSettings pageSettings, out double value)
		{
			// make sure valid page settings
			if (pageSettings == null || pageSettings.Geometry == null || pageSettings.VariablesHandler == null || pageSettings.Preferences == null)
			{
				// NaN makes a failed read obvious if a caller ignores the return value, because
				// NaN never compares equal to any value.
				value = double.NaN;
				return false;
			}

			// get the text and convert it
			bool successfullyRead = false;
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(parameter.VariableId);
			IVariableParse parse = variable as IVariableParse;
			// On success the value is returned in converted units, ready to compare with and store
			// into the geometry; on any failure it is NaN.
			if (parse.TryParse(text, pageSettings.Preferences, null, out ValueSettings valueSettings, out double unconvertedValue, out NumberParseErrorCode error))
			{
				// convert the value into comparable metric units
				value = variable.ConvertFromDisplay(unconvertedValue, valueSettings, pageSettings.Preferences);
				successfullyRead = true;
			}
			else
				value = double.NaN;

			return successfullyRead;
		}

		/// <summary>
		/// Selects the combo box item in the list with a matching text, choosing
		/// the editable text field if no combo item is found. Uses the geometry
		/// parameter text format to convert value to text.
		/// </summary>
		/// <param name="setValue">The value to match if converted to the specified comboBox string</param>
		/// <param name="comboBox">The combo box to try to match</param>
		/// <param name="geometryDefinition">The geometry parameter</param>
		/// <param name="pageSettings">The page settings</param>
		/// <returns>true if a combo box item was selected</returns>
		public static bool ComboBoxSelectIndex(double setValue, ComboBox comboBox, GeometryParameterDefinition geometryDefinition, GeometryPageSettings pageSettings)
		{
			bool foundMatch = false;
			foreach (object item in comboBox.Items)
			{
				// check for the match
				ReadValueFromText(item.ToString(), geometryDefinition, pageSettings, out double comparisonValue);
				// Items that fail to parse give NaN, which never matches, so they are skipped
				// instead of stopping the search.
				if (comparisonValue.EqualishTo(setValue))
				{
					comboBox.SelectedItem = item;
					foundMatch = true;
					break;
				}
			}

			// check to see if no match, then set to type it in
			if (!foundMatch)
			{
				// The selection is cleared before the text is set, so the typed text is not
				// overwritten by a previously selected item.
				comboBox.SelectedIndex = -1;
				ConvertValueToText(setValue, geometryDefinition, pageSettings, out string text);
				comboBox.Text = text;
			}

			return foundMatch;
		}

		/// <summary>
		/// Converts the specified value to a string using the parameter's variable format
		/// </summary>
		/// <param name="value">The value to convert to display format</param>
		/// <param name="parameter">The parameter to use for format information</param>
		/// <param name="pageSettings">The overall page settings</param>
		/// <param name="text">The output text string</param>
		/// <returns>true if the value converted to a string</returns>
		public static bool ConvertValueToText(double value, GeometryParameterDefinition parameter, GeometryPageSettings pageSettings, out string text)
		{
			// make sure valid page settings
			if (pageSettings == null || pageSettings.Geometry == null || pageSettings.VariablesHandler == null || pageSettings.Preferences == null)
			{
				text = string.Empty;
				return false;
			}

			// get the variable that we are trying to copy
			IVariableDisplay variable = pageSettings.VariablesHandler.GetVariable(parameter.VariableId);
			IVariablePreferences preferences = pageSettings.Preferences;
			IVariableParse parse = variable as IVariableParse;

			// convert the value to a string
			text = variable.Format(value, preferences, null, false, 0, false);
			return true;
		}

		/// <summary>
		/// Parses the text in a text box as an integer
		/// </summary>
		/// <param name="valueControl">The text box to parse and parse</param>
		/// <param name="value">The value from the control</param>
		/// <returns>true if parsed correctly</returns>
		public static bool ReadValueFromTextBox(TextBox valueControl, out int value)
		{
			bool successfullyRead = false;
			// The value is forced to zero on failure so that callers get a defined value.
			if (int.TryParse(valueControl.Text, out value))
				successfullyRead = true;
			else
				value = 0;
			return successfullyRead;
		}
		#endregion Low level parsing/conversion

		#region Validation

		/// <summary>
		/// Handles the Validating method, checking to see if a valid double is in the text
		/// box and displays the error text box when not
		/// </summary>
		/// <param name="textBox">The control used to edit the text</param>
		/// <param name="sender">The sender of the Validating event</param>
		/// <param name="e">The cancel event arguments identifying the winning control</param>
		/// <param name="errorProvider">The error provider to display error text in</param>
		public static void CheckNumberEntered(TextBox textBox, object sender, System.ComponentModel.CancelEventArgs e, ErrorProvider errorProvider)
		{
			string errorString = null;

			// make sure there is a number
			if (!double.TryParse(textBox.Text, out double value))
			{
				errorString = Resources.EnterNumber;
				e.Cancel = true;
			}

			// warn about the error
			errorProvider.SetError((Control)sender, errorString);
		}

		public static void CheckIntegerEntered(TextBox textBox, object sender, System.ComponentModel.CancelEventArgs e, ErrorProvider errorProvider)
		{
			string errorString = null;

			// make sure there is a number
			if (!int.TryParse(textBox.Text, out int value))
			{
				errorString = Resources.EnterNumber;
				e.Cancel = true;
			}

			// warn about the error
			errorProvider.SetError((Control)sender, errorString);
		}
		#endregion

		/// <summary>
		/// Format the value using the required variable preferences
		/// </summary>
		/// <param name="variable">The variable that contains the formatting</param>
		/// <param name="value">The value (in scientific) to display</param>
		/// <param name="pageSettings">The page settings to provide the preferences</param>
		/// <returns>A string containing the displayed value and the names</returns>
		private static string FormatValue(IVariableDisplay variable, double value, GeometryPageSettings pageSettings)
		{
			// This is the shared display format for every copied value, so combo items and text
			// boxes show a value the same way.
			return variable.Format(value, pageSettings.Preferences, null, true, 0, false);
		}
	}
}
