/*
 * Shows a modal dialog that edits a ConversionParameters object for kinetics plots, in either an
 * iso-conversion family (one conversion level or a conversion range) or an isothermal family (one
 * temperature or a temperature range). QueryForm registers every text box with analysisFormatter,
 * sets panel visibility and combo indexes from the incoming ConvType, shows the dialog and, on OK,
 * writes all values back. Each box's Validated handler runs a range check that stores a message in
 * errorProvider1, where an empty message means valid. CanProcess then reads those messages for the
 * visible panel and the point-count box to enable or disable OK.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Analysis.Properties;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    public partial class KineticsConversionTransformForm2 : KineticsFormBase
    {
        /// <summary>
        /// Conversion bounds, inclusive at both ends in ValidateConvLevel.
        /// </summary>
        private const double minConvLevel = 0;
        private const double maxConvLevel = 1;
        /// <summary>
        /// Starts as a stored-unit value, and formatUnits overwrites both temperature bounds with
        /// display-unit values, so formatUnits must run only once or the bounds would be converted
        /// twice.
        /// </summary>
        private double minTemperature = -273.15;
        private double maxTemperature = 10000;

        /// <summary>
        /// Inclusive upper limit for the point count; zero is also accepted.
        /// </summary>
        private const int maxNumPt = 1000;
        /// <summary>
        /// GetNumStepsError rejects any range that the increment would split into more than this
        /// many steps.
        /// </summary>
        private const int maxSteps = 10;

        /// <summary>
        /// True while the option panel is shown and its height has been added to the form.
        /// </summary>
        private bool bExpand;

        /// <summary>
        /// Initializes a new instance of the <see cref="KineticsConversionTransformForm2"/> class.
        /// </summary>
        public KineticsConversionTransformForm2()
        {

            // This path skips formatUnits and the combo setup, so the temperature bounds stay
            // unconverted and the unit labels are not set.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KineticsConversionTransformForm2"/> class.
        /// </summary>
        /// <param name="transform">The transform.</param>
        public KineticsConversionTransformForm2(ResultsTransformation transform) : base(transform)
        {
            this.InitializeComponent();
            this.formatUnits();

            // Changing SelectedIndex from none to 0 raises the mode-change handlers, so both
            // families start in their single-value layout.
            this.isothermModeCombo.SelectedIndex = 0;
            this.convModeCombo.SelectedIndex = 0;
        }

        /// <summary>
        /// Query form.
        /// </summary>
        /// <param name="convParam">The conversion parameters.</param>
        /// <returns></returns>
        public bool QueryForm(ConversionParameters convParam)
        {
            // Each box is registered with its variable kind and starting value; the same boxes are
            // read back through analysisFormatter after OK.
            analysisFormatter.Add(this.startTempBox, VariableConstants.Temperature, convParam.InitialTemp);
            analysisFormatter.Add(this.endTempBox, VariableConstants.Temperature, convParam.FinalTemp);
            analysisFormatter.Add(this.stepTempBox, VariableConstants.Temperature, convParam.TempStep);
            analysisFormatter.Add(this.tempBox, VariableConstants.Temperature, convParam.Temperature);

            analysisFormatter.Add(this.convInitBox, AnalysisThermalVariableConstants.ReactionConversion, convParam.InitialConv);
            analysisFormatter.Add(this.convFinalBox, AnalysisThermalVariableConstants.ReactionConversion, convParam.FinalConv);
            analysisFormatter.Add(this.convIncrBox, AnalysisThermalVariableConstants.ReactionConversion, convParam.ConvStep);
            analysisFormatter.Add(this.convLevelBox, AnalysisThermalVariableConstants.ReactionConversion, convParam.Conversion);
            // The point count is registered with Guid.Empty as its kind.
            analysisFormatter.Add(numPtsBox, Guid.Empty, convParam.NumPoints);

            KineticsConversionType t = convParam.ConvType;

            this.isoConvPanel.Visible =
                t == KineticsConversionType.IsoConv ||
                t == KineticsConversionType.IsoConvRange;

            // Setting the index raises onIsoConvModeChng only when the index actually changes, so
            // the next line sets the range panel's visibility directly as well.
            this.convModeCombo.SelectedIndex = (t == KineticsConversionType.IsoConvRange) ? 1 : 0;
            this.isoConvRangePanel.Visible = t == KineticsConversionType.IsoConvRange;

            this.isothermModeCombo.SelectedIndex = (t == KineticsConversionType.IsoTempRange) ? 1 : 0;
            this.isoThermRangePanel.Visible = t == KineticsConversionType.IsoTempRange;

            // Index 1 of logCombo means the log flag is on, index 0 means off.
            this.logCombo.SelectedIndex = convParam.LogFlag ? 1 : 0;
            this.numPtsBox.Text = convParam.NumPoints.ToString(CultureInfo.InvariantCulture);

            this.labelUserVariablesHeader.Text =
                t == KineticsConversionType.IsoConv ||
                t == KineticsConversionType.IsoConvRange ?
                Resources.KineticsPlotsFormTitleIsoConversion : Resources.KineticsPlotsFormTitleIsoThermal;

            // TempMin and TempMax both being zero is taken as no known range, and the hint box is
            // hidden.
            if (convParam.TempMin != 0 || convParam.TempMax != 0)
            {
                // Rounds inward to whole values, e.g. TempMin 25.4 and TempMax 310.9 are shown as
                // 26 and 310.
                double tempMin = Math.Ceiling(convParam.TempMin);
                double tempMax = Math.Floor(convParam.TempMax);

                string rangeStr = String.Format(Resources.KineticsConversionTransformFormTempRangeString,
                    analysisHelper.BuildTemperatureLabel(tempMin),
                    analysisHelper.BuildTemperatureLabel(tempMax));

                this.tempRangeStringBox.Text = rangeStr;
                this.tempRangeStringBox.Visible = true;
            }
            else
            {
                this.tempRangeStringBox.Visible = false;
            }

            // Blocks until the dialog closes; okButton and cancelButton set DialogResult, and
            // AcceptButton and CancelButton map Enter and Escape to them.
            DialogResult result = this.ShowDialog();

            if (result == DialogResult.OK)
            {
                // All eight values are read back whatever the mode, so values from hidden panels
                // are also stored.
                convParam.InitialTemp = analysisFormatter.GetValue(this.startTempBox);
                convParam.FinalTemp = analysisFormatter.GetValue(this.endTempBox);
                convParam.TempStep = analysisFormatter.GetValue(this.stepTempBox);
                convParam.Temperature = analysisFormatter.GetValue(this.tempBox);

                convParam.InitialConv = analysisFormatter.GetValue(this.convInitBox);
                convParam.FinalConv = analysisFormatter.GetValue(this.convFinalBox);
                convParam.ConvStep = analysisFormatter.GetValue(this.convIncrBox);
                convParam.Conversion = analysisFormatter.GetValue(this.convLevelBox);
                // Runs only after both the temperature and the conversion bounds are stored.
                convParam.CheckInitFinal();
                
                convParam.NumPoints = analysisFormatter.GetIntValue(this.numPtsBox);

                convParam.LogFlag = this.logCombo.SelectedIndex == 0 ? false : true;

                // The family is fixed by the ConvType on entry, and only the single or range
                // choice comes from the combo; entering with IsoTemp and choosing index 1 returns
                // IsoTempRange, but never an iso-conversion type.
                if (t == KineticsConversionType.IsoTempRange ||
                    t == KineticsConversionType.IsoTemp)
                {
                    convParam.ConvType = (this.isothermModeCombo.SelectedIndex == 0)
                        ? KineticsConversionType.IsoTemp
                        : KineticsConversionType.IsoTempRange;
                }
                else
                {
                    convParam.ConvType = (this.convModeCombo.SelectedIndex == 0)
                        ? KineticsConversionType.IsoConv
                        : KineticsConversionType.IsoConvRange;
                }

                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Gets the additional text for results log.
        /// </summary>
        /// <value>The additional text for results log.</value>
        public override string AdditionalTextForResultsLog
        {
            get
            {
                // Returns the same fixed string in every state.
                return "KineticsConversionTransformForm.AdditionalTextForResultsLog";
            }
        }

        #region VALIDATION

        /// <summary>
        /// Formats the units.
        /// </summary>
        private void formatUnits()
        {
            Variable tempVar = VariablesManager.Instance.FindVariable(VariableConstants.Temperature);

            // Converts the bounds in place from their stored values to the user's display units.
            this.minTemperature = tempVar.ConvertToDisplay(this.minTemperature, this.preferences,
                                                      (VariableOverrideCollection)null);
            this.maxTemperature = tempVar.ConvertToDisplay(this.maxTemperature, this.preferences,
                                                      (VariableOverrideCollection)null);

            // One unit string is used for all four temperature labels, and ValidateTemparature
            // also puts startTempUnitsLbl's text into its error message.
            string units = tempVar.GetCurrentUnits(this.preferences, (VariableOverrideCollection)null);

            this.startTempUnitsLbl.Text = units;
            this.endTempUnitsLbl.Text = units;
            this.tempUnitsLbl.Text = units;
            this.stepTempUnitsLbl.Text = units;
        }

        /// <summary>
        /// Called when [iso therm mode chng].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void onIsoThermModeChng(object sender, EventArgs e)
        {
            int selIndex = this.isothermModeCombo.SelectedIndex;

            // Index 0 shows the single-temperature panel and any other index shows the range
            // panel; the range panel's VisibleChanged then re-evaluates the OK button.
            this.isoThermTempPanel.Visible = (selIndex == 0);
            Trace.WriteLine("ind: " + selIndex.ToString() + " isoThermTempPanel.Visible: " +
                this.isoThermTempPanel.Visible.ToString());
            this.isoThermRangePanel.Visible = (selIndex != 0);
        }

        /// <summary>
        /// Called when [iso conv mode chng].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void onIsoConvModeChng(object sender, EventArgs e)
        {
            int selIndex = this.convModeCombo.SelectedIndex;

            // Same split for conversion: index 0 shows the single level, any other index shows the
            // range.
            this.isoConvTempPanel.Visible = (selIndex == 0);
            this.isoConvRangePanel.Visible = (selIndex != 0);
        }

        private void onOptions(object sender, EventArgs e)
        {
            // The form grows and shrinks by the option panel's current height, so if that height
            // changed while the panel was expanded, collapsing would not restore the original
            // size.
            int optionHeight = this.optionPanel.Height;

            if (!this.bExpand)
            {
                this.Height += optionHeight;
                this.bExpand = true;
            }
            else
            {
                this.Height -= optionHeight;
                this.bExpand = false;
            }
            // The button text names the next action: hide while expanded, show while collapsed.
            this.optionBtn.Text = this.bExpand ? Resources.KineticsConversionTransformForm_onOptions_Hide_Options____ : Resources.KineticsConversionTransformForm_onOptions_Show_Options___; 
            this.optionPanel.Visible = this.bExpand;
        }

        /// <summary>
        /// Gets the num steps error.
        /// </summary>
        /// <param name="increment">The increment.</param>
        /// <param name="startVal">The start val.</param>
        /// <param name="finalVal">The final val.</param>
        /// <returns></returns>
        private string GetNumStepsError(double increment, double startVal, double finalVal)
        {
            string error = string.Empty;

            // For start 0, final 1 and increment 0.05 this gives 20, which exceeds maxSteps and
            // makes an error whose suggested minimum step is 0.1; an increment whose sign opposes
            // the direction, such as 100 to 50 by 10, gives -5 and is also an error.
            double numSteps = (finalVal - startVal) / increment;

            // When start equals final, numSteps is 0, or NaN with a zero increment, so neither
            // comparison is true and no error is returned.
            if (numSteps < 0 || numSteps > maxSteps)
            {
                // Smallest increment that stays within maxSteps; it comes out negative for a
                // falling range.
                double minStep = (finalVal - startVal) / maxSteps;

#pragma warning disable 618
                error = String.Format(Resources.RangeErrorGreaterThanOrEqualTo, minStep);
#pragma warning restore 618
            }

            return error;
        }

        /// <summary>
        /// Validates the temparature.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ValidateTempIsoPanel(object sender, EventArgs e)
        {
            // Rechecks the box, then recomputes OK from all the current error messages.
            this.ValidateTemparature(this.tempBox);

            this.okButton.Enabled = this.CanProcess();
        }

        /// <summary>
        /// Validates the temp range panel.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void ValidateTempRangePanel(object sender, EventArgs e)
        {
            // Both bounds are checked before the step because ValidateTempStep computes only when
            // both bounds are free of errors, and it reparses their text with double.Parse.
            this.ValidateTemparature(this.startTempBox);
            this.ValidateTemparature(this.endTempBox);
            this.ValidateTempStep();

            this.okButton.Enabled = this.CanProcess();
        }

        private void ValidateConvIsoPanel(object sender, EventArgs e)
        {
            this.ValidateConvLevel(this.convLevelBox);
            this.okButton.Enabled = this.CanProcess();
        }

        private void ValidateConvRangePanel(object sender, EventArgs e)
        {
            // Bounds first for the same reason as the temperature range: ValidateConvStep depends
            // on their error messages.
            this.ValidateConvLevel(convInitBox);
            this.ValidateConvLevel(convFinalBox);
            this.ValidateConvStep();
            this.okButton.Enabled = this.CanProcess();
        }
        private bool ValidateTemparature(TextBox textBox)
        {
            string error = string.Empty;
            double val;

            // Parses with the current culture; the lower bound is exclusive and the upper one
            // inclusive, so typing exactly minTemperature is rejected.
            if ((!(double.TryParse(textBox.Text, out val)) || val <= this.minTemperature) ||
                 val > this.maxTemperature)
            {
#pragma warning disable 618
                error = string.Format(Resources.RangeErrorWithUnitOpenClose,
                                      minTemperature, maxTemperature,
                                      startTempUnitsLbl.Text);
#pragma warning restore 618
            }

            // An empty message clears the error icon, and CanProcess treats an empty message as
            // valid.
            this.errorProvider1.SetError(textBox, error);

            return error == String.Empty;
        }

        private bool ValidateTempStep()
        {
            string error = string.Empty;

            // If either bound has an error, error stays empty and any earlier step error is
            // cleared.
            if (this.errorProvider1.GetError(this.startTempBox) == string.Empty &&
                this.errorProvider1.GetError(this.endTempBox) == string.Empty)
            {
                double step;
                if (double.TryParse(this.stepTempBox.Text, out step))
                {
                    error = this.GetNumStepsError(step,
                                                  double.Parse(this.startTempBox.Text),
                                                  double.Parse(this.endTempBox.Text));
                }
                else
                {
#pragma warning disable 618
                    // When the step text does not parse, the message suggests the smallest step
                    // for the entered range.
                    error = String.Format(Resources.RangeErrorGreaterThanOrEqualTo,
                        (double.Parse(this.endTempBox.Text) - double.Parse(this.startTempBox.Text)) / maxSteps);
#pragma warning restore 618
                }
            }

            this.errorProvider1.SetError(stepTempBox, error);

            return error == String.Empty;
        }

        private bool ValidateConvLevel(TextBox textBox)
        {
            string error = string.Empty;
            double val;

            // Accepts 0 through 1 inclusive, so 0 and 1 themselves pass.
            if ((!(double.TryParse(textBox.Text, out val)) || val < minConvLevel) ||
                 val > maxConvLevel)
            {
#pragma warning disable 618
                error = string.Format(Resources.RangeErrorCloseClose,
                                      minConvLevel, maxConvLevel);
#pragma warning restore 618
            }

            this.errorProvider1.SetError(textBox, error);

            return error == String.Empty;
        }

        private bool ValidateConvStep()
        {
            string error = string.Empty;

            // The increment is judged only when both conversion bounds are currently valid;
            // otherwise its error is cleared.
            if (this.errorProvider1.GetError(this.convInitBox) == string.Empty &&
                this.errorProvider1.GetError(this.convFinalBox) == string.Empty)
            {
                double incr;
                if (double.TryParse(this.convIncrBox.Text, out incr))
                {
                    error = this.GetNumStepsError(incr,
                                                  double.Parse(this.convInitBox.Text),
                                                  double.Parse(this.convFinalBox.Text));
                }
                else
                {
#pragma warning disable 618
                    // An unparsable increment gets the minimum increment for the entered range,
                    // e.g. 0 to 1 suggests 0.1.
                    error = String.Format(Resources.RangeErrorGreaterThanOrEqualTo,
                        (double.Parse(this.convFinalBox.Text) - double.Parse(this.convInitBox.Text)) / maxSteps);
#pragma warning restore 618
                }
            }

            this.errorProvider1.SetError(convIncrBox, error);

            return error == String.Empty;
        }

        private void numPtsBox_Validated(object sender, EventArgs e)
        {
            string error = string.Empty;
            double val;

            // The count is parsed as a double, so a fractional value such as 2.5 passes this
            // check; it is later read back with GetIntValue.
            if ((!(double.TryParse(numPtsBox.Text, out val)) || val < 0) ||
                 val > maxNumPt)
            {
#pragma warning disable 618
                error = string.Format(Resources.RangeErrorCloseClose, 0, maxNumPt);
#pragma warning restore 618
            }

            this.errorProvider1.SetError(numPtsBox, error);
            this.okButton.Enabled = this.CanProcess();
        }

        /// <summary>
        /// Gets a value indicating whether this instance can process.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can process; otherwise, <c>false</c>.
        /// </value>
        private bool CanProcess()
        {
            // A point-count error blocks OK in every mode; otherwise only the boxes of the first
            // visible panel, in this order, are checked.
            if (this.errorProvider1.GetError(numPtsBox) == string.Empty)
            {
                // Control.Visible is also false when a parent is hidden, so while isoConvPanel is
                // hidden both conversion checks are skipped and the temperature checks apply.
                if (this.isoConvTempPanel.Visible)
                {
                    return this.errorProvider1.GetError(convLevelBox) == string.Empty;
                }
                else if (this.isoConvRangePanel.Visible)
                {
                    return this.errorProvider1.GetError(convInitBox) == string.Empty &&
                    this.errorProvider1.GetError(convFinalBox) == string.Empty &&
                    this.errorProvider1.GetError(convIncrBox) == string.Empty;
                }
                else if (this.isoThermRangePanel.Visible)
                {
                    return this.errorProvider1.GetError(stepTempBox) == string.Empty &&
                    this.errorProvider1.GetError(startTempBox) == string.Empty &&
                    this.errorProvider1.GetError(endTempBox) == string.Empty;
                }
                else
                {
                    // Reached when no other panel reports visible, meaning the single-temperature
                    // mode.
                    return this.errorProvider1.GetError(tempBox) == string.Empty;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        ///         Panels the changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void PanelVisibilityChanged(object sender, EventArgs e)
        {
            // Wired to the VisibleChanged event of both range panels, so switching modes
            // re-evaluates OK against the fields now shown.
            this.okButton.Enabled = this.CanProcess();
        }
        #endregion
    }
}
