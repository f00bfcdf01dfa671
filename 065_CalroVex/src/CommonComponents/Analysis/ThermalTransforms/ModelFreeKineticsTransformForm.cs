/*
 * Shows a modal dialog for editing a model-free kinetics parameter set. QueryForm copies MfkParam
 * into the boxes through analysisFormatter, runs ShowDialog, and on OK copies the edited values
 * back. The parameterized constructor caches the temperature and heating-rate variables that
 * formatUnits uses to label each box, and matches the two range panels to their checkboxes. Later,
 * checking tempChk or rateChk enables its range panel through the CheckedChanged handlers. Heating
 * rates pass through a per-minute copy before being stored per second.
 */
using System;
using System.Data;
using System.Windows.Forms;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using System.Drawing.Design;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    public partial class ModelFreeKineticsTransformForm : KineticsFormBase
    {
        #region Constructors
        /// <summary>
        /// Builds only the controls: the cached variables stay null and no unit labels are written.
        /// </summary>
        public ModelFreeKineticsTransformForm()
        {
            InitializeComponent();
        }
        public ModelFreeKineticsTransformForm(ResultsTransformation transform)
            : base(transform)
        {
            InitializeComponent();

            // formatUnits reads these preferences for the current unit strings, so they are set
            // before that call.
            preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;

            // Cache off temp and heat rate variables
            tempVariable = VariablesManager.Instance.FindVariable(VariableConstants.Temperature);
            heatRateVariable = VariablesManager.Instance.FindVariable(VariableConstants.HeatingRate);
            // The handlers ignore their arguments, so nulls are passed. CheckedChanged fires only
            // when the value changes, so these calls set each range panel's Enabled to the
            // checkbox's starting state.
            onTempChkChng(null, null);
            onRateChkChng(null, null);
            formatUnits();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Must be assigned before QueryForm, which reads and writes it with no null check.
        /// </summary>
        public MFKParameters MfkParam { set; get; }
        #endregion
        #region Public Methods

        /// <summary>
        /// Returns true only when the dialog closes with OK; on any other result MfkParam keeps its
        /// earlier values.
        /// </summary>
        public override bool QueryForm()
        {
            // Assign initial values to form fields
            analysisFormatter.Add(lowerConvBox, AnalysisThermalVariableConstants.ReactionConversion, MfkParam.LowerConversion);
            analysisFormatter.Add(upperConvBox, AnalysisThermalVariableConstants.ReactionConversion, MfkParam.UpperConversion);
            // The interval count is registered with no variable, and its text is then written
            // directly as an invariant-culture integer.
            analysisFormatter.Add(numIntervalsBox, Guid.Empty, MfkParam.NumIntervals);
            numIntervalsBox.Text = MfkParam.NumIntervals.ToString(System.Globalization.CultureInfo.InvariantCulture); // Don't localize this

            analysisFormatter.Add(upperTempBox, VariableConstants.Temperature, MfkParam.TempMax);
            analysisFormatter.Add(lowerTempBox, VariableConstants.Temperature, MfkParam.TempMin);
            analysisFormatter.Add(tempIncrBox, VariableConstants.Temperature, MfkParam.TempIncrement);

            analysisFormatter.Add(lowerRateBox, VariableConstants.HeatingRate, MfkParam.RateMin);
            analysisFormatter.Add(upperRateBox, VariableConstants.HeatingRate, MfkParam.RateMax);
            // The boxes take and give the heating rate per second, as it is held internally, so
            // RateIncrementMin, held per minute, is multiplied by 1/60 before display.
            analysisFormatter.Add(rateIncrBox, VariableConstants.HeatingRate, MfkParam.RateIncrementMin * (1.0 / secPerMinutes));
            // Setting Checked raises CheckedChanged whenever the value differs, which enables or
            // disables the matching range panel.
            tempChk.Checked = MfkParam.CreateTempZones;
            rateChk.Checked = MfkParam.CreateRateZones;
            sourceChk.Checked = MfkParam.CreateSourceZones;
            tempRangeStringBox.Text = MfkParam.TempRangeString;
            rampRangeStringBox.Text = MfkParam.RateRangeString;

            DialogResult result = ShowDialog();
            if (result == DialogResult.OK)
            {
                MfkParam.LowerConversion = analysisFormatter.GetValue(lowerConvBox);
                MfkParam.UpperConversion = analysisFormatter.GetValue(upperConvBox);

                int ni;
                // If the text is not an integer, TryParse leaves ni at 0, so NumIntervals becomes
                // 0.
                int.TryParse(numIntervalsBox.Text, out ni);
                MfkParam.NumIntervals = ni;

                MfkParam.TempMin = analysisFormatter.GetValue(lowerTempBox);
                MfkParam.TempMax = analysisFormatter.GetValue(upperTempBox);
                MfkParam.TempIncrement = analysisFormatter.GetValue(tempIncrBox);

                // The boxes give per-second values, so multiplying by 60 gives the per-minute
                // copies. Example: 0.5 in the box gives RateMinutesMin = 30.
                MfkParam.RateMinutesMin = analysisFormatter.GetValue(lowerRateBox) * secPerMinutes;
                MfkParam.RateMinutesMax = analysisFormatter.GetValue(upperRateBox) * secPerMinutes;
                MfkParam.RateIncrementMin = analysisFormatter.GetValue(rateIncrBox) * secPerMinutes;
                // Rates are held internally per second, and the boxes give them per second, so the
                // minute values above are divided by secPerMinutes again. Example: 10 per minute
                // stored as 10 / 60 ≈ 0.1667 per second.
                MfkParam.RateIncrement = MfkParam.RateIncrementMin / secPerMinutes;
                // This returns to the box value. Example: 30 / 60 = 0.5.
                MfkParam.RateMin = MfkParam.RateMinutesMin / secPerMinutes;
                MfkParam.RateMax = MfkParam.RateMinutesMax / secPerMinutes;

                MfkParam.CreateTempZones = tempChk.Checked;
                MfkParam.CreateRateZones = rateChk.Checked;
                MfkParam.CreateSourceZones = sourceChk.Checked;

                return true;
            }

            return false;
        }

        #endregion


        #region Public Overrides
        public override string AdditionalTextForResultsLog
        {
            // Returns the same string on every call, whatever the parameters.
            get { return "KineticsConversionTransformForm.AdditionalTextForResultsLog"; }
        }
        #endregion

        #region Private Members
        private readonly Variable tempVariable;
        private readonly Variable heatRateVariable;

        /// <summary>
        /// CPG heat rate comes in °C/Min, need to convert holding the internal to s
        /// </summary>
        private const double secPerMinutes = 60;
        #endregion

        #region Private Methods
        /// <summary>
        /// Writes the unit text beside each box. Temperature and heating rate follow the user's
        /// unit preferences, and both conversion bounds use convUnits.
        /// </summary>
        private void formatUnits()
        {
            string tempUnits = tempVariable.GetCurrentUnits(preferences, null);
            tempMinUnitsLbl.Text = tempMaxUnitsLbl.Text = tempIncrUnitsLbl.Text = tempUnits;

            string heatRateUnits = heatRateVariable.GetCurrentUnits(preferences, null);
            rateMinUnitsLbl.Text = rateMaxUnitsLbl.Text = rateIncrUnitsLbl.Text = heatRateUnits;

            // Use the same units for isothermal pane (no groupbox title)
            tempUnitsLbl.Text = tempUnits;

            // No preferences for conversion...all %
            lowerConvLbl.Text = convUnits;
            upperConvLbl.Text = convUnits;
        }
        /// <summary>
        /// Enable or disable the pertinent conversion fields
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onTempChkChng(object sender, EventArgs e)
        {
            // Disabling the panel also disables the boxes inside it, so the temperature range
            // can't be edited while the checkbox is clear.
            isoThermRangePanel.Enabled = tempChk.Checked;
        }
        private void onRateChkChng(object sender, EventArgs e)
        {
            // Works the same way as the temperature handler, but for the heating-rate range boxes.
            isoConvRangePanel.Enabled = rateChk.Checked;
        }
        #endregion
    }
}
