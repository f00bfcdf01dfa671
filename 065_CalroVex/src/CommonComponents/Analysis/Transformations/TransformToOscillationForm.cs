/*
 * Dialog that collects start and end angular frequencies, a point count, and a linear or log
 * spacing mode. The four settings live in static fields, so values accepted in one instance are
 * shown again by the next in the same process. Start, end and point count are stored as each text
 * box passes its Validating handler, while the mode is stored only in okButton_Click. Optional
 * bounds from the constructor or from MinValue and MaxValue restrict which frequencies are
 * accepted, and AdditionalTextForResultsLog formats the current settings for the results log.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.Analysis.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    public partial class TransformToOscillationForm : Form, IResultsLogAdditionalText
    {
        #region Load parameters as static
        /// <summary>
        /// Static defaults shared by all instances; they are overwritten by validation, by
        /// constructor bounds and by OK.
        /// </summary>
        private static double _startValue = 0.01;
        private static double _endValue = 100;
        private static int _numberOfPoints = 41;
        private static bool _isLog = true;
        #endregion

        #region Private fields
        /// <summary>
        /// NaN means no bound, so ValidatingValue then checks only the fixed 1e-35 to 1e35 range.
        /// </summary>
        private double _minValue = double.NaN;
        private double _maxValue = double.NaN;
        private readonly IVariablePreferences _preferences;
        private readonly Variable _valueVariable;
        #endregion

        #region Public properties
        public double StartValue
        {
            get { return _startValue; }
        }

        public double EndValue
        {
            get { return _endValue; }
        }

        public int NumberOfPoints
        {
            get { return _numberOfPoints; }
        }

        public bool IsLog
        {
            get { return _isLog; }
        }

        /// <summary>
        /// Changes only the validation bound, not the displayed start value.
        /// </summary>
        public double MinValue
        {
            set { _minValue = value; }
        }

        public double MaxValue
        {
            set { _maxValue = value; }
        }
        #endregion

        /// <summary>
        /// With both bounds NaN there are no limits and the stored static values are kept.
        /// </summary>
        public TransformToOscillationForm() : this(Double.NaN, Double.NaN)
        {
        }

        public TransformToOscillationForm(double minValue, double maxValue)
        {
            InitializeComponent();

            _preferences = (MainApp.App as IVariablesApp).VariablesHandler.VariablePreferences;
            _valueVariable = VariablesManager.Instance.FindVariable(VariableConstants.AngularFrequency);

            if (_valueVariable != null && !double.IsNaN(minValue))
            {
                NumberParseErrorCode numberParseErrorCode;
                // The bound is formatted and parsed back so it equals exactly what the text box
                // will show. The rounded value becomes both the start value and, below, the
                // validation bound, so the unchanged text still passes validation.
                _valueVariable.TryParse(_valueVariable.Format(minValue, _preferences, null), _preferences, (VariableOverride)null, out minValue, out numberParseErrorCode);
                _startValue = minValue;
            }
            if (_valueVariable != null && !double.IsNaN(maxValue))
            {
                NumberParseErrorCode numberParseErrorCode;
                _valueVariable.TryParse(_valueVariable.Format(maxValue, _preferences, null), _preferences, (VariableOverride)null, out maxValue, out numberParseErrorCode);
                _endValue = maxValue;
            }
            // These receive the round-tripped bounds when the variable exists, otherwise the raw
            // arguments.
            _minValue = minValue;
            _maxValue = maxValue;

            // Without the angular-frequency variable the boxes keep their designer text, and
            // ValidatingValue leaves the stored values unchanged.
            if (_valueVariable != null)
            {
                startValueTextBox.Text = _valueVariable.Format(_startValue, _preferences, null);
                endValueTextBox.Text = _valueVariable.Format(_endValue, _preferences, null);
                numberOfPointsTextBox.Text = _numberOfPoints.ToString(CultureInfo.InvariantCulture);
                // Combo index 1 is log spacing and index 0 is linear.
                modeComboBox.SelectedIndex = _isLog ? 1 : 0;

                startValueUnitsLabel.Text = _valueVariable.GetCurrentUnits(_preferences, null);
                endValueUnitsLabel.Text = startValueUnitsLabel.Text;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // The mode is committed only on OK, so cancelling keeps the previous mode, although
            // text values that already validated stay stored.
            _isLog = modeComboBox.SelectedIndex == 1;
        }

        private void startValueTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidatingValue(startValueTextBox, e, ref _startValue);
        }

        /// <summary>
        /// Checks run in order: parse failure, then the optional bounds, then the fixed range 1e-35
        /// to 1e35. The target field changes only when all pass, and a null message clears the
        /// error icon.
        /// </summary>
        private void ValidatingValue(Control valueControl, System.ComponentModel.CancelEventArgs e, ref double targetValue)
        {
            if (_valueVariable != null)
            {
                double d;
                string errorMessage = null;
                NumberParseErrorCode errorCode;
                if (!_valueVariable.TryParse(valueControl.Text, _preferences, (VariableOverride)null, out d, out errorCode))
                {
                    // InvalidNumber gets the enter-number message; any other parse code is
                    // reported as a units problem.
                    errorMessage = errorCode == NumberParseErrorCode.InvalidNumber
                                       ? Resources.EnterNumber
                                       : Resources.EnterValidUnits;
                    // Cancelling the validation keeps focus in the box until a valid value is
                    // entered.
                    e.Cancel = true;
                }
                else if ((!double.IsNaN(_minValue) && d < _minValue) || (!double.IsNaN(_maxValue) && d > _maxValue))
                {
                    // The message shows the allowed range, with a missing bound replaced by 1e-35
                    // or 1e35; e.g. bounds 0.1 and NaN with entry 0.05 report the formatted range
                    // 0.1 to 1e35.
                    errorMessage = String.Format("{0} - {1}", _valueVariable.Format(double.IsNaN(_minValue) ? 1e-35 : _minValue, _preferences, null), _valueVariable.Format(double.IsNaN(_maxValue) ? 1e35 : _maxValue, _preferences, null));
                    e.Cancel = true;
                }
                else if (d < 1e-35 || d > 1e35)
                {
                    errorMessage = String.Format("{0} - {1}", _valueVariable.Format(1e-35, _preferences, null), _valueVariable.Format(1e35, _preferences, null));
                    e.Cancel = true;
                }
                else
                {
                    targetValue = d;
                }
                errorProvider1.SetError(valueControl, errorMessage);
            }
        }

        private void endValueTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ValidatingValue(endValueTextBox, e, ref _endValue);
        }

        private void numberOfPointsTextBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            int d;
            string errorMessage = null;
            // Integers from 2 to 10000 are accepted; anything else leaves the previous count
            // stored and holds focus.
            if (int.TryParse(numberOfPointsTextBox.Text, out d))
            {
                if (d < 2 || d > 10000)
                {
                    errorMessage = "2 - 10000";
                    e.Cancel = true;
                }
                else
                {
                    _numberOfPoints = d;
                }
            }
            else
            {
                errorMessage = Resources.EnterNumber;
                e.Cancel = true;
            }

            errorProvider1.SetError(numberOfPointsTextBox, errorMessage);
        }

        public string AdditionalTextForResultsLog
        {
            get
            {
                // Empty when the variable is missing; otherwise start, end, units, point count and
                // mode name fill the resource's format placeholders in that order.
                return _valueVariable != null
                    ? String.Format(Resources.AdditionalTextToOscillation,
                                    _valueVariable.Format(StartValue, _preferences, null),
                                    _valueVariable.Format(EndValue, _preferences, null),
                                    _valueVariable.GetCurrentUnits(_preferences, null),
                                    NumberOfPoints.ToString(CultureInfo.CurrentCulture),
                                    IsLog ? Resources.LogMode : Resources.LinearMode)
                    : String.Empty;
            }
        }
    }
}
