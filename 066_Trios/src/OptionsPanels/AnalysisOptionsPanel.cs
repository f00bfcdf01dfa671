/*
 * Loads the shared analysis options into the controls when the panel is built, and writes them
 * back and persists them in SaveDataChanges. While the panel is open, Validating handlers clamp
 * the window text boxes, and SetWindowTextBoxVisibility chooses between the percent and point
 * boxes based on the window type and derivative combos. The whole layout is enabled or disabled
 * from the current user's analyze-data setting, kept current through a SettingChanged subscription
 * that CleanUpEvents removes from Dispose. PrecisionItem supplies the entries and labels of the
 * precision combo.
 */
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using System;
using System.Globalization;
using System.ComponentModel;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.General;
using Trios.Analysis;
using MainApp = CalroVex.Utils.MainApp;

namespace Trios.OptionsPanels
{
    /// <summary>
    /// Option Panel for General Analysis Options
    /// </summary>
    public partial class AnalysisOptionsPanel : System.Windows.Forms.Panel, CalroVex.Common.PublicInterfaces.Utils.IOptionsPanel
    {
        /// <summary>
        /// Shared options instance; controls edit only the UI, and nothing reaches it until
        /// SaveDataChanges runs.
        /// </summary>
        private readonly AnalysisOptions _options;

        /// <summary>
        /// Name of Options Dialog Panel
        /// </summary>
        public const string panelName = "AnalysisOptionsPanel";

        public AnalysisOptionsPanel()
        {
            // Must run first so every control referenced below exists.
            InitializeComponent();

            _options = AnalysisOptions.Instance;

            // Enum integer values are used directly as combo positions, so the resource item order
            // must match the enum order; SaveDataChanges casts the indices back the same way.
            comboBoxSmoothing.SelectedIndex = (int)_options.SmoothingTechnique;
            comboBoxDerivative.SelectedIndex = (int)_options.DerivativeTechnique;
            comboBoxWindowType.SelectedIndex = (int)_options.DerivativeAndSmoothingWindowType;

            // The stored fraction goes through ConvertToDisplay and is shown in full, so a display
            // value of 12.7 appears as 12.7. The smoothing type is always
            // passed here, whatever window type is selected.
            textBoxSmoothWindowPercent.Text = SmoothingInputParametersForm.ConvertToDisplay(_options.SmoothingWindowPercent, DerivativeAndSmoothingWindowType.SmoothingFunction).ToString(CultureInfo.CurrentCulture);
            textBoxDerivativeWindowPercent.Text = DerivativeInputParametersForm.ConvertToDisplay(_options.DerivativeWindowPercent, DerivativeAndSmoothingWindowType.SmoothingFunction).ToString(CultureInfo.CurrentCulture);
            textBoxSecondDerivativeWindowPercent.Text = DerivativeInputParametersForm.ConvertToDisplay(_options.SecondDerivativeWindowPercent, DerivativeAndSmoothingWindowType.SmoothingFunction).ToString(CultureInfo.CurrentCulture);

            // Point counts are shown unconverted, unlike the percent values above.
            textBoxSmoothWindowPoints.Text = _options.SmoothingWindowPoints.ToString(CultureInfo.CurrentCulture);
            textBoxDerivativeWindowPoints.Text = _options.DerivativeWindowPoints.ToString(CultureInfo.CurrentCulture);
            textBoxSecondDerivativeWindowPoints.Text = _options.SecondDerivativeWindowPoints.ToString(CultureInfo.CurrentCulture);

            comboBoxReductionTechnique.SelectedIndex = (int)_options.ReductionTechnique;

            checkBoxAppendOnlyDefault.Checked = _options.AppendOnlyDefaultForView;
            checkBoxMirrorModeDefault.Checked = _options.MirrorModeDefaultForView;
            checkBoxAdjustBeforeAnalyze.Checked = _options.AdjustBeforeAnalyze;

            // Builds 11 entries: 0 to 4 decimal places (indices 0–4), then 1 to 6 significant
            // figures (indices 5–10); for example, index 5 is one significant figure.
            int precision = 0;
            while(precision <= 4)
            {
                comboBoxPrecision.Items.Add(new PrecisionItem(DoubleFormatter.DoubleFormat.DecimalPlace, precision++));
            }
            precision = 1;
            while (precision <= 6)
            {
                comboBoxPrecision.Items.Add(new PrecisionItem(DoubleFormatter.DoubleFormat.SignificantFigure, precision++));
            }
            // If no entry matches the stored pair (for example, 7 significant figures),
            // SelectedIndex stays -1 and SaveDataChanges leaves format and precision unchanged.
            PrecisionItem current = new PrecisionItem(_options.AnalysisVariableFormat, _options.AnalysisVariablePrecision);
            for (int i = 0; i < comboBoxPrecision.Items.Count; i++)
            {
                // Items[i] is typed object, so this uses the boxed value-type field comparison
                // rather than Equals(PrecisionItem); both compare Format and Precision.
                if (comboBoxPrecision.Items[i].Equals(current))
                {
                    comboBoxPrecision.SelectedIndex = i;
                    break;
                }
            }
            // The chained assignment sets the check box and combo visibility together; afterwards
            // checkBoxPrecision_CheckedChanged keeps them in step.
            checkBoxPrecision.Checked = comboBoxPrecision.Visible = _options.ApplyOtherPrecision;

            // Setting the combo indices above may already have run this via their
            // SelectedIndexChanged handlers; calling it here guarantees a consistent state once
            // every value is loaded.
            SetWindowTextBoxVisibility();

            // The state is read once here, and later changes arrive through
            // CurrentUser_SettingChanged.
            tableLayoutPanel2.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting);
            MainApp.App.Guardian.CurrentUser.SettingChanged += CurrentUser_SettingChanged;
        }

        private void CurrentUser_SettingChanged(object sender, ISettingChangedArgs e)
        {
            // Ignores every other setting; the enabled state is queried again rather than taken
            // from the event arguments.
            if (e.NewSetting.InternalDescription == SettingConstants.AnalyzeDataSetting)
            {
                tableLayoutPanel2.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.AnalyzeDataSetting);
            }
        }

        #region IOptionsPanel Implementation

        /// <inheritdoc />
        public string PanelName => panelName;

        /// <inheritdoc />
        public bool Validate()
        {
            // Always succeeds: range limits are enforced by the Validating handlers, and
            // unparsable text is simply skipped on save.
            return true;
        }

        /// <inheritdoc />
        public bool SaveDataChanges(bool allPanelsBeforeSucceeded)
        {
            _options.SmoothingTechnique = (SmoothingType)comboBoxSmoothing.SelectedIndex;
            _options.DerivativeTechnique = (DerivativeTechnique)comboBoxDerivative.SelectedIndex;
            _options.DerivativeAndSmoothingWindowType = (DerivativeAndSmoothingWindowType)comboBoxWindowType.SelectedIndex;

            double tempDouble;
            // Empty or unparsable text leaves the stored value untouched. The parse uses the
            // current culture, matching how the constructor wrote the text, and the conversion
            // mirrors ConvertToDisplay with the same smoothing type.
            if (!string.IsNullOrEmpty(textBoxSmoothWindowPercent.Text) && double.TryParse(textBoxSmoothWindowPercent.Text, out tempDouble))
            {
                _options.SmoothingWindowPercent = SmoothingInputParametersForm.ConvertFromDisplay(tempDouble, DerivativeAndSmoothingWindowType.SmoothingFunction);
            }
            if (!string.IsNullOrEmpty(textBoxDerivativeWindowPercent.Text) && double.TryParse(textBoxDerivativeWindowPercent.Text, out tempDouble))
            {
                _options.DerivativeWindowPercent = DerivativeInputParametersForm.ConvertFromDisplay(tempDouble, DerivativeAndSmoothingWindowType.SmoothingFunction);
            }
            if (!string.IsNullOrEmpty(textBoxSecondDerivativeWindowPercent.Text) && double.TryParse(textBoxSecondDerivativeWindowPercent.Text, out tempDouble))
            {
                _options.SecondDerivativeWindowPercent = DerivativeInputParametersForm.ConvertFromDisplay(tempDouble, DerivativeAndSmoothingWindowType.SmoothingFunction);
            }

            // Point values are parsed as double here and stored as typed.
            if (!string.IsNullOrEmpty(textBoxSmoothWindowPoints.Text) && double.TryParse(textBoxSmoothWindowPoints.Text, out tempDouble))
            {
                _options.SmoothingWindowPoints = tempDouble;
            }
            if (!string.IsNullOrEmpty(textBoxDerivativeWindowPoints.Text) && double.TryParse(textBoxDerivativeWindowPoints.Text, out tempDouble))
            {
                _options.DerivativeWindowPoints = tempDouble;
            }
            if (!string.IsNullOrEmpty(textBoxSecondDerivativeWindowPoints.Text) && double.TryParse(textBoxSecondDerivativeWindowPoints.Text, out tempDouble))
            {
                _options.SecondDerivativeWindowPoints = tempDouble;
            }

            _options.ReductionTechnique = (AnalysisReduceForm.Technique)comboBoxReductionTechnique.SelectedIndex;

            _options.AppendOnlyDefaultForView = checkBoxAppendOnlyDefault.Checked;
            _options.MirrorModeDefaultForView = checkBoxMirrorModeDefault.Checked;
            _options.AdjustBeforeAnalyze = checkBoxAdjustBeforeAnalyze.Checked;

            // Saved even when the combo has no selection, in which case format and precision keep
            // their previous values.
            _options.ApplyOtherPrecision = checkBoxPrecision.Checked;
            if (comboBoxPrecision.SelectedItem is PrecisionItem item)
            {
                _options.AnalysisVariableFormat = item.Format;
                _options.AnalysisVariablePrecision = item.Precision;
            }

            // Persists the values just assigned; the method always reports success.
            _options.SaveDefaults();

            return true;
        }

        #endregion

        /// <summary>
        /// Clamps percent text to the range 1–100, so 0.5 becomes "1" and 250 becomes "100".
        /// Unparsable text is left as typed, and e.Cancel is never set, so focus can always leave
        /// the box.
        /// </summary>
        private void textBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                if (!string.IsNullOrEmpty(textBox.Text) && double.TryParse(textBox.Text, out double tempDouble))
                {
                    if (tempDouble < 1)
                    {
                        textBox.Text = "1";
                    }
                    if (tempDouble > 100)
                    {
                        textBox.Text = "100";
                    }
                }
            }
        }

        private void comboBoxWindowType_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Switches between showing percent and point boxes.
            SetWindowTextBoxVisibility();
        }

        /// <summary>
        /// Clamps point counts to whole numbers from 5 to 10000, so "3" becomes "5" and "20000"
        /// becomes "10000". Text is rewritten only when a limit was applied, and non-integer text
        /// such as "7.5" is left alone.
        /// </summary>
        private void textBoxPoints_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (sender is TextBox textBox)
            {
                if (!string.IsNullOrEmpty(textBox.Text) && int.TryParse(textBox.Text, out int tempInt))
                {
                    bool replaceText = false;
                    if (tempInt < 5)
                    {
                        tempInt = 5;
                        replaceText = true;
                    }
                    if (tempInt > 10000)
                    {
                        tempInt = 10000;
                        replaceText = true;
                    }

                    if (replaceText)
                    {
                        textBox.Text = tempInt.ToString(CultureInfo.CurrentCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Called from Dispose(true) so the user object no longer holds this handler and no updates
        /// reach a disposed panel.
        /// </summary>
        protected void CleanUpEvents()
        {
            MainApp.App.Guardian.CurrentUser.SettingChanged -= CurrentUser_SettingChanged;
        }

        /// <summary>
        /// Each row's percent and point boxes share one panel, and only one set is shown at a time:
        /// percent when the window type is the smoothing function, points otherwise.
        /// </summary>
        private void SetWindowTextBoxVisibility()
        {
            //Set the visibility of the percent window information
            var percentVisible = comboBoxWindowType.SelectedIndex == (int)DerivativeAndSmoothingWindowType.SmoothingFunction;
            textBoxSmoothWindowPercent.Visible = percentVisible;
            textBoxDerivativeWindowPercent.Visible = percentVisible;
            textBoxSecondDerivativeWindowPercent.Visible = percentVisible;

            //Set the visibility of the point window information
            textBoxSmoothWindowPoints.Visible = !percentVisible;
            textBoxDerivativeWindowPoints.Visible = !percentVisible;
            textBoxSecondDerivativeWindowPoints.Visible = !percentVisible;

            // The derivative window boxes are editable only for the least-squares window technique.
            // The smoothing window boxes are always editable.
            var panelEnable = comboBoxDerivative.SelectedIndex == (int)DerivativeTechnique.LeastSquaresWindow;
            textBoxDerivativeWindowPercent.Enabled = panelEnable;
            textBoxDerivativeWindowPoints.Enabled = panelEnable;
            textBoxSecondDerivativeWindowPercent.Enabled = panelEnable;
            textBoxSecondDerivativeWindowPoints.Enabled = panelEnable;
        }

        private void comboBoxDerivative_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The derivative choice controls whether the derivative boxes are enabled, so the same
            // refresh is needed.
            SetWindowTextBoxVisibility();
        }

        private void checkBoxPrecision_CheckedChanged(object sender, System.EventArgs e)
        {
            // Visibility only; the selection is kept, and it is saved even while hidden.
            comboBoxPrecision.Visible = checkBoxPrecision.Checked;
        }
    }

    /// <summary>
    /// Combo entry pairing a format with a digit count; the combo shows ToString and
    /// SaveDataChanges reads both fields back.
    /// </summary>
    readonly struct PrecisionItem
    {
        public DoubleFormatter.DoubleFormat Format { get; }

        public int Precision { get; }

        public PrecisionItem(DoubleFormatter.DoubleFormat format, int precision)
        {
            Format = format;
            Precision = precision;
        }

        public override string ToString()
        {
            // An unrecognised format yields an empty label.
            string result = string.Empty;
            switch (Format)
            {
                case DoubleFormatter.DoubleFormat.DecimalPlace:
                    result = DisplayDecimal();
                    break;
                case DoubleFormatter.DoubleFormat.SignificantFigure:
                    result = DisplaySigFig();
                    break;
            }
            return result;
        }

        public bool Equals(PrecisionItem pi)
        {
            return Format == pi.Format && Precision == pi.Precision;
        }

        /// <summary>
        /// Zero uses its own resource, 1 the singular resource, and larger values the plural
        /// resource with the count inserted by string.Format, so Precision 3 fills the plural text
        /// with 3.
        /// </summary>
        private string DisplaySigFig()
        {
            string precisionLabel;
            if (Precision == 0) precisionLabel = Properties.Resources.PrecisionSigFig_Zero;
            else precisionLabel = string.Format(Precision > 1 ? Properties.Resources.PrecisionSigFig_Plural : Properties.Resources.PrecisionSigFig_Singular, Precision);

            return precisionLabel;
        }

        /// <summary>
        /// Same rules as DisplaySigFig; the decimal list starts at 0, so its first entry uses the
        /// zero resource.
        /// </summary>
        private string DisplayDecimal()
        {
            string precisionLabel;
            if (Precision == 0) precisionLabel = Properties.Resources.PrecisionDecimalPlace_Zero;
            else precisionLabel = string.Format(Precision > 1 ? Properties.Resources.PrecisionDecimalPlace_Plural : Properties.Resources.PrecisionDecimalPlace_Singular, Precision);

            return precisionLabel;
        }
    }
}
