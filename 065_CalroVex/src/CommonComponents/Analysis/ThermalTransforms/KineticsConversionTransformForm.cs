/*
 * Lets the user choose kinetics conversion parameters in a modal dialog. QueryForm loads a
 * ConversionParameters object into the text boxes through analysisFormatter and maps its ConvType
 * onto three combo boxes. On OK it reads the boxes back and rebuilds ConvType from the combos. The
 * SelectedIndexChanged handlers show one panel and hide its partner: the type combo chooses
 * between the isothermal and the isoconversion panel, and each mode combo chooses between a single
 * value and a range. onOptions grows or shrinks the form by the option panel's height and keeps
 * the current state in bExpand.
 */
namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;

    using CalroVex.CommonComponents.Analysis.Properties;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.Variables;

    /// <summary>
    /// Main form for performing the kinetics conversion calcs
    /// </summary>
    public partial class KineticsConversionTransformForm : KineticsFormBase
    {
        /// <summary>
        /// Indicates if advanced settings is expanded
        /// </summary>
        bool bExpand = false;

        /// <summary>
        /// Construct with a transformation 
        /// </summary>
        /// <param name="transform">incoming transform to populate/update from</param>
        public KineticsConversionTransformForm(ResultsTransformation transform) : base(transform)
        {
            // Creates the controls and wires their SelectedIndexChanged handlers, so it must run
            // before formatUnits and before any SelectedIndex assignment below.
            InitializeComponent();

            this.formatUnits();
            // Moving each combo from -1 to 0 fires its handler. The dialog therefore opens on the
            // isothermal panel, with the single-temperature and single-conversion sub-panels
            // visible.
            this.isothermModeCombo.SelectedIndex = 0;
            this.convModeCombo.SelectedIndex = 0;
            this.convTypeCombo.SelectedIndex = 0;
        }

        /// <summary>
        /// Only builds the controls: unit labels keep their resource text, no combo index is set,
        /// and no visibility handler runs.
        /// </summary>
        public KineticsConversionTransformForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Set up form with last known state and wait for user input
        /// </summary>
        /// <param name="convParam">conversion parameters</param>
        /// <returns>true if user predessed OK, false if cancelled</returns>
        public bool QueryForm(ConversionParameters convParam)
        {
            // Each box is registered with its variable id and starting value, and the OK branch
            // later reads it back from the formatter. Any box read there must be registered here.
            // numPtsBox uses Guid.Empty instead of a variable constant.
            analysisFormatter.Add(startTempBox, VariableConstants.Temperature, convParam.InitialTemp);
            analysisFormatter.Add(endTempBox, VariableConstants.Temperature, convParam.FinalTemp);
            analysisFormatter.Add(stepTempBox, VariableConstants.Temperature, convParam.TempStep);
            analysisFormatter.Add(tempBox, VariableConstants.Temperature, convParam.Temperature);
            analysisFormatter.Add(convInitBox, AnalysisThermalVariableConstants.ReactionConversion, convParam.InitialConv);
            analysisFormatter.Add(convFinalBox, AnalysisThermalVariableConstants.ReactionConversion, convParam.FinalConv);
            analysisFormatter.Add(convIncrBox, AnalysisThermalVariableConstants.ReactionConversion, convParam.ConvStep);
            analysisFormatter.Add(convLevelBox, AnalysisThermalVariableConstants.ReactionConversion, convParam.Conversion);
            analysisFormatter.Add(numPtsBox, Guid.Empty, convParam.NumPoints);

            // ConvType is spread across three combos. For example, IsoTempRange gives type 0,
            // isotherm mode 1, conversion mode 0, while IsoConvRange gives type 1, isotherm mode
            // 0, conversion mode 1. The combo that does not apply falls back to 0.
            KineticsConversionType type = convParam.ConvType;

            // conversion/temperature type
            this.convTypeCombo.SelectedIndex = (type == KineticsConversionType.IsoTemp ||
                                                type == KineticsConversionType.IsoTempRange) ? 0 : 1;
            this.isothermModeCombo.SelectedIndex = (type == KineticsConversionType.IsoTempRange) ? 1 : 0;

            // conversion options
            this.convModeCombo.SelectedIndex = (type == KineticsConversionType.IsoConvRange) ? 1 : 0;

            // advanced options
            this.logCombo.SelectedIndex = convParam.LogFlag ? 1 : 0;
            // Overwrites whatever text the formatter placed in the box with the raw integer, in
            // invariant culture.
            this.numPtsBox.Text = convParam.NumPoints.ToString(CultureInfo.InvariantCulture);

            // The range hint appears only when at least one bound is nonzero; if both are 0 it
            // stays hidden.
            if (convParam.TempMin != 0 || convParam.TempMax != 0)
            {
                // Rounds both bounds inward, so the displayed range lies inside the real one. For
                // example, TempMin 25.3 and TempMax 180.7 are shown as 26 and 180.
                double tempMin = Math.Ceiling(convParam.TempMin);
                double tempMax = Math.Floor(convParam.TempMax);

                string message = string.Format(Analysis.Properties.Resources.KineticsConversionTransformFormTempRangeString,
                                               analysisHelper.BuildTemperatureLabel(tempMin), analysisHelper.BuildTemperatureLabel(tempMax));

                this.tempRangeStringBox.Text = message;
                this.tempRangeStringBox.Visible = true;
            }
            else
            {
                this.tempRangeStringBox.Visible = false;
            }

            // resume rest 
            DialogResult result = this.ShowDialog();
            // Only OK writes back. On Cancel, convParam keeps every value it had on entry, and the
            // method returns false.
            if (result == DialogResult.OK)
            {
                convParam.InitialTemp = analysisFormatter.GetValue(startTempBox);
                convParam.FinalTemp = analysisFormatter.GetValue(endTempBox);
                convParam.TempStep = analysisFormatter.GetValue(stepTempBox);
                convParam.Temperature = analysisFormatter.GetValue(tempBox);
                convParam.InitialConv = analysisFormatter.GetValue(convInitBox);
                convParam.FinalConv = analysisFormatter.GetValue(convFinalBox);
                convParam.ConvStep = analysisFormatter.GetValue(convIncrBox);
                convParam.Conversion = analysisFormatter.GetValue(convLevelBox);
                // Called once all temperature and conversion fields have been assigned, and before
                // NumPoints and LogFlag are set.
                convParam.CheckInitFinal();
                convParam.NumPoints = analysisFormatter.GetIntValue(numPtsBox);
                // Any log combo index other than 0 sets LogFlag to true.
                convParam.LogFlag = (logCombo.SelectedIndex == 0) ? false : true;

                // pull from the controls
                if (convTypeCombo.SelectedIndex == 0)
                {
                    // isothermal
                    convParam.ConvType = (isothermModeCombo.SelectedIndex == 0)
                                         ? KineticsConversionType.IsoTemp
                                         : KineticsConversionType.IsoTempRange;
                }
                else
                {
                    // conv-range
                    convParam.ConvType = (convModeCombo.SelectedIndex == 0)
                                         ? KineticsConversionType.IsoConv
                                         : KineticsConversionType.IsoConvRange;
                }

                return true;
            }            
            return false;
        }

        /// <summary>
        /// get additional text to write to the output for results log based
        /// on the parameters 
        /// </summary>
        public override string AdditionalTextForResultsLog => "KineticsConversionTransformForm.AdditionalTextForResultsLog";

        /// <summary>
        /// Format all units on the form to user selected values
        /// </summary>
        private void formatUnits()
        {
            // A single unit string, taken from the user's preferences, labels all four temperature
            // fields.
            Variable temperature = VariablesManager.Instance.FindVariable(VariableConstants.Temperature);
            string tempUnits = temperature.GetCurrentUnits(this.preferences, null);
            this.startTempUnitsLbl.Text = tempUnits;
            this.endTempUnitsLbl.Text = tempUnits;
            this.tempUnitsLbl.Text = tempUnits;
            this.stepTempUnitsLbl.Text = tempUnits;
        }

        /// <summary>
        /// Kienetics isothermal temperature mode change
        /// </summary>
        /// <param name="sender">control that initates this notification</param>
        /// <param name="e">not used</param>
        void onIsoThermModeChng(object sender, EventArgs e)
        {
            // Index 0 means a single temperature; any other index shows the start, end and step
            // range instead. Exactly one of the two panels is visible after this handler runs.
            int index = this.isothermModeCombo.SelectedIndex;

            this.isoThermTempPanel.Visible = (index == 0);
            // Writes the selected index and the resulting visibility to the trace output on every
            // change.
            System.Diagnostics.Trace.WriteLine("ind: " + index + " isoThermTempPanel.Visible: " + this.isoThermTempPanel.Visible);
            this.isoThermRangePanel.Visible = (index != 0);
        }

        /// <summary>
        /// Kienetics isoconversion temperature mode change
        /// </summary>
        /// <param name="sender">control that initates this notification</param>
        /// <param name="e">not used</param>
        void onIsoConvModeChng(object sender, EventArgs e)
        {
            // Same pattern for conversion: index 0 shows the single conversion level, and any
            // other index shows the initial, final and increment range.
            int index = this.convModeCombo.SelectedIndex;

            this.isoConvTempPanel.Visible = (index == 0);
            this.isoConvRangePanel.Visible = (index != 0);
        }

        /// <summary>
        /// Kienetics conversion/temperature changed
        /// </summary>
        /// <param name="sender">control that initates this notification</param>
        /// <param name="e">not used</param>
        void onConvTypeChng(object sender, EventArgs e)
        {
            // Index 0 selects the isothermal group and any other index the isoconversion group,
            // matching the mapping that QueryForm uses to build ConvType.
            int index = this.convTypeCombo.SelectedIndex;

            this.isoThermPanel.Visible = (index == 0);
            this.isoConvPanel.Visible = (index != 0);
        }

        /// <summary>
        /// Handle options notification
        /// </summary>
        /// <param name="sender">source</param>
        /// <param name="e">event data</param>
        void onOptions(object sender, EventArgs e)
        {
            // The delta is read from the panel's current height on each click. Expanding and then
            // collapsing restores the original form height only if that panel's height has not
            // changed in between.
            int deltaHeight = this.optionPanel.Height;

            if (!this.bExpand)
            {
                this.Height += deltaHeight;
                this.bExpand = true;
            }
            else
            {
                this.Height -= deltaHeight;
                this.bExpand = false;
            }

            this.optionBtn.Text = this.bExpand ? Resources.KineticsConversionTransformForm_onOptions_Hide_Options____ : Resources.KineticsConversionTransformForm_onOptions_Show_Options___;
            // Visibility follows the toggled flag, so the panel shows exactly when the form has
            // been enlarged to fit it.
            this.optionPanel.Visible = this.bExpand;
        }
    }
}
