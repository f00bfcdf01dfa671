/*
 * A dialog that edits the parameters of a linear transform: two subtract values, a multiplier and
 * a divisor, applied to one axis. Each text box is checked on Validating and stored on Validated.
 * A stored change calls PerformAnalysis, which applies the transform to MinValue and MaxValue,
 * checks that the results fit the storage type, and then asks the view to run the X or Y transform
 * command. The OK button is enabled only when no control shows an error and AnalysisPerformedOk is
 * set.
 */
using System;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Variables;

namespace Trios.Analysis
{
    public partial class LinearTransformParametersForm : Form, IAnalysisInputParametersForm
    {
        private readonly IAnalyseableView _view;

        /// <summary>
        /// This stays true for the whole constructor so that PerformAnalysis does nothing while
        /// fields are being filled. The Load handler then runs the first analysis.
        /// </summary>
        private bool Initializing { get; set; }

        private double _subtractValue1;
        private double _subtractValue2;
        private double _multiplier;
        private double _divisor;
        private bool _analysisPerformedOk;

        /// <summary>
        /// Each of the four setters stores the full value and also rewrites its text box in G7
        /// format, so 1.23456789 is shown as 1.234568.
        /// </summary>
        private double SubtractValue1
        {
            get => _subtractValue1;
            set
            {
                _subtractValue1 = value;
                textBoxSubtract1.Text = value.ToString("G7");
            }
        }

        private double SubtractValue2
        {
            get => _subtractValue2;
            set
            {
                _subtractValue2 = value;
                textBoxSubtract2.Text = value.ToString("G7");
            }
        }

        private double Multiplier
        {
            get => _multiplier;
            set
            {
                _multiplier = value;
                textBoxMultiplier.Text = value.ToString("G7");
            }
        }

        private double Divisor
        {
            get => _divisor;
            set
            {
                _divisor = value;
                textBoxDivisor.Text = value.ToString("G7");
            }
        }
        /// <summary>
        /// This decides which command PerformAnalysis sends to the view.
        /// </summary>
        private bool IsXAxis { get; set; }

        public object Manipulator { get; private set; }

        /// <summary>
        /// Subtract fields hold display units; the getter converts each one to base units through the
        /// axis, and the setter converts the other way. The multiplier and divisor have no units and
        /// pass as they are. A new object is built on every get.
        /// </summary>
        public LinearTransformParameters Parameters
        {
            get
            {
                var parameters = new LinearTransformParameters
                {
                    SubtractValue1 = DisplayValueToBaseValue(SubtractValue1),
                    SubtractValue2 = DisplayValueToBaseValue(SubtractValue2),
                    Multiplier = Multiplier,
                    Divisor = Divisor,
                    IsXAxis = IsXAxis
                };

                return parameters;
            }

            set
            {
                // Everything after this check reads members of value.
                CheckParameter.ForNull(value, "The Parameters must not be null");

                SubtractValue1 = BaseValueToDisplayValue(value.SubtractValue1);
                SubtractValue2 = BaseValueToDisplayValue(value.SubtractValue2);
                Multiplier = value.Multiplier;
                Divisor = value.Divisor;
                IsXAxis = value.IsXAxis;
            }
        }

        /// <summary>
        /// PerformAnalysis transforms MinValue and MaxValue to test whether the result overflows.
        /// </summary>
        public double MinValue { get; set; }

        public double MaxValue { get; set; }
        public IVariableDisplay Variable { get; private set; }
        public IAxis Axis { get; private set; }
        /// <summary>
        /// This chooses the overflow test in CalculateValue. Any other storage type is never
        /// rejected.
        /// </summary>
        public ValueStorageType ValueStorageType { get; set; }
        public VariableOverrideCollection VariableOverrideCollection { get; set; }

        public bool AnalysisPerformedOk
        {
            get => _analysisPerformedOk;
            set
            {
                _analysisPerformedOk = value;
                // The OK button is refreshed as soon as this flag changes.
                EnableOkButton();
            }
        }

        public LinearTransformParametersForm(IAnalyseableView view, object manipulator, IVariableDisplay variable, IAxis axis, LinearTransformParameters parameters)
        {
            try
            {
                Initializing = true;
                InitializeComponent();
                _view = view;

                // A null parameters object selects the Y header text.
                labelHeader.Text = parameters != null && parameters.IsXAxis ? Properties.Resources.LinearTransformX : Properties.Resources.LinearTransformY;

                Manipulator = manipulator;
                Variable = variable;
                Axis = axis;
                // This must come after Axis and Variable are assigned, because the Parameters
                // setter converts the subtract values through Axis using Variable.Id.
                Parameters = parameters;
            }
            finally
            {
                Initializing = false;
            }
        }

        public void RefreshContents()
        {
        }

        public void PerformAnalysis(bool changed = true)
        {
            // When changed is false the entered value equalled the stored one, so the analysis and
            // the view command are skipped.
            if(!Initializing & changed)
            {
                var okMin = CalculateValue(MinValue);
                var okMax = CalculateValue(MaxValue);
                calculationErrorLabel.Visible = !okMin || !okMax;
                // This assigns Enabled directly rather than through EnableOkButton, so a failed
                // range disables OK even if AnalysisPerformedOk is still set.
                okButton.Enabled = okMin & okMax;

                if(okMin & okMax)
                {
                    if(_view != null)
                    {
                        // With no view nothing is executed, but the error label and OK button have
                        // already been updated.
                        _view.ExecuteCommand(IsXAxis ? "AnalysisLinearTransformX" : "AnalysisLinearTransformY", null);
                    }
                }
                else
                {
                    // The red label and this message box both report the failure.
                    CalroVex.Utils.TAMessageBox.Show(this, labelHeader.Text, Properties.Resources.LinearTransformCalculationError, MessageBoxIcon.Exclamation);
                }
            }
        }

        private bool CalculateValue(double value)
        {
            var isValid = true;

            // Parameters builds a fresh object each time, converting the subtract fields to base
            // units, so each analysis builds it twice.
            var newValue = Parameters.Calculate(value);
            if(ValueStorageType == ValueStorageType.Single)
            {
                // The value is narrowed to float before the test. For example, 1e39 is a finite
                // double but becomes infinity as a float, so it fails for Single storage and
                // passes for Double.
                if (float.IsInfinity((float) newValue))
                {
                    isValid = false;
                }
            }
            else if(ValueStorageType == ValueStorageType.Double)
            {
                if (double.IsInfinity(newValue))
                {
                    isValid = false;
                }
            }

            return isValid;
        }

        private void textBoxSubtract1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidatingText(textBoxSubtract1, e, 0.0);
        }

        private void textBoxSubtract1_Validated(object sender, EventArgs e)
        {
            // The text is parsed again here because Validating discards the value it parsed. The
            // stored value is only replaced after parsing succeeds.
            if(ValidateText(textBoxSubtract1, 0.0, out var val))
            {
                // Leaving the box without editing it gives changed false, which keeps
                // PerformAnalysis from sending the command again.
                var changed = !val.EqualishTo(SubtractValue1);
                SubtractValue1 = val;
                errorProvider1.SetError(textBoxSubtract1, string.Empty);
                PerformAnalysis(changed);
            }
        }

        private void textBoxSubtract2_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidatingText(textBoxSubtract2, e, 0.0);
        }

        private void textBoxSubtract2_Validated(object sender, EventArgs e)
        {
            if (ValidateText(textBoxSubtract2, 0.0, out var val))
            {
                var changed = !val.EqualishTo(SubtractValue2);
                SubtractValue2 = val;
                errorProvider1.SetError(textBoxSubtract2, string.Empty);
                PerformAnalysis(changed);
            }
        }

        private void textBoxMultiplier_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Blank text stands for the default 1, and zero is rejected for the multiplier and
            // divisor. Each subtract box uses a default of 0 and accepts zero.
            ValidatingText(textBoxMultiplier, e, 1.0, false);
        }

        private void textBoxMultiplier_Validated(object sender, EventArgs e)
        {
            if (ValidateText(textBoxMultiplier, 1.0, out var val, false))
            {
                var changed = !val.EqualishTo(Multiplier);
                Multiplier = val;
                errorProvider1.SetError(textBoxMultiplier, string.Empty);
                PerformAnalysis(changed);
            }
        }

        private void textBoxDivisor_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidatingText(textBoxDivisor, e, 1.0, false);
        }

        private void textBoxDivisor_Validated(object sender, EventArgs e)
        {
            if (ValidateText(textBoxDivisor, 1.0, out var val, false))
            {
                var changed = !val.EqualishTo(Divisor);
                Divisor = val;
                errorProvider1.SetError(textBoxDivisor, string.Empty);
                PerformAnalysis(changed);
            }
        }

        private void ValidatingText(TextBox textBox, System.ComponentModel.CancelEventArgs e, double defaultValue, bool allowZero = true)
        {
            var validated = ValidateText(textBox, defaultValue, out var _, allowZero);

            if (!validated)
            {
                // A cancelled Validating keeps Validated from running, so a bad entry never
                // reaches the stored field.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// On success the error text is cleared here, and the Validated handlers clear it again after
        /// storing the value. A failure returns NaN.
        /// </summary>
        private bool ValidateText(TextBox textBox, double defaultValue, out double enteredValue, bool allowZero = true)
        {
            enteredValue = double.NaN;
            var validated = true;

            if(ValidateDoubleData(textBox.Text, defaultValue, out var val))
            {
                if (!allowZero)
                {
                    // Zero is judged by DoubleRange's own test rather than by exact equality.
                    if (DoubleRange.IsValueZero(val))
                    {
                        validated = false;
                        errorProvider1.SetError(textBox, Properties.Resources.EnterNonZeroNumber);
                    }
                }

                if (validated)
                {
                    enteredValue = val;
                    errorProvider1.SetError(textBox, string.Empty);
                }
            }
            else
            {
                validated = false;
                enteredValue = double.NaN;
                errorProvider1.SetError(textBox, Properties.Resources.EnterAValidNumber);
            }

            // The button is refreshed on every call, so a newly set error disables OK at once.
            EnableOkButton();

            return validated;
        }

        private void EnableOkButton()
        {
            // Both conditions are needed. An error icon anywhere in the form, or a false
            // AnalysisPerformedOk, keeps OK disabled.
            okButton.Enabled = !AnyErrors(this) && AnalysisPerformedOk;
        }

        /// <summary>
        /// This walks the control tree depth first and stops at the first control whose error text
        /// is non-empty. A null control counts as having no error.
        /// </summary>
        private bool AnyErrors(Control control)
        {
            var anyErrors = false;

            if(control != null)
            {
                anyErrors = !string.IsNullOrEmpty(errorProvider1.GetError(control));

                if(!anyErrors)
                {
                    foreach (var child in control.Controls)
                    {
                        anyErrors = AnyErrors(child as Control);
                        if(anyErrors)
                        {
                            break;
                        }
                    }
                }
            }

            return anyErrors;
        }

        private bool ValidateDoubleData(string text, double defaultValue, out double validValue)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrWhiteSpace(text))
            {
                // An empty or whitespace entry is replaced by the default, so blank divisor text
                // parses as 1. Both this formatting and TryParse use the current culture.
                text = $"{defaultValue}";
            }

            return double.TryParse(text, out validValue);
        }

        private void LinearTransformParametersForm_Load(object sender, EventArgs e)
        {
            // This runs after the constructor has cleared Initializing, so this first call is not
            // suppressed.
            PerformAnalysis();
        }

        private double DisplayValueToBaseValue(double value)
        {
            // When Axis cannot convert, the value passes through unchanged. When it can, Variable
            // must be set, because its Id selects the conversion.
            if(Axis is IAxisConvert convert)
            {
                return convert.DisplayValueToBaseValue(value, Variable.Id);
            }

            return value;
        }

        private double BaseValueToDisplayValue(double value)
        {
            if (Axis is IAxisConvert convert)
            {
                return convert.BaseValueToDisplayValue(value, Variable.Id);
            }

            return value;
        }
    }
}
