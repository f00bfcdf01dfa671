/*
 * Shows a modal dialog that takes an X range and two choices, and converts the range between
 * internal and display units. The caller sets Variable and Preferences before XMin and XMax,
 * because those setters convert the value and write the text at once. OnLoad labels the boxes with
 * the variable's name and units. OK parses both boxes, converts them back and closes with OK.
 * Cancel closes without touching the stored range.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.Variables;

namespace Trios.Graph
{
    /// <summary>
    /// Asks for the X range to hide (or to keep, hiding what lies outside it) and whether only
    /// the selected step or all steps are changed. XMin and XMax are in internal units; they are
    /// shown and entered in the variable's display units.
    /// </summary>
    internal class EnterRangeForHidingForm : Form
    {
        private readonly Label _minLabel = new Label();
        private readonly TextBox _minTextBox = new TextBox();
        private readonly Label _maxLabel = new Label();
        private readonly TextBox _maxTextBox = new TextBox();
        private readonly RadioButton _hideInRangeRadioButton = new RadioButton();
        private readonly RadioButton _hideOutsideRangeRadioButton = new RadioButton();
        private readonly RadioButton _singleStepRadioButton = new RadioButton();
        private readonly RadioButton _allStepsRadioButton = new RadioButton();
        /// <summary>
        /// Holds the range in internal units. Only the XMin/XMax setters and a successful OK change
        /// these fields, so edits in the text boxes count only once OK is pressed.
        /// </summary>
        private double _xMin;
        private double _xMax;

        public EnterRangeForHidingForm()
        {
            Text = "Hide Range";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(340, 200);

            _minLabel.SetBounds(12, 15, 130, 20);
            _minTextBox.SetBounds(150, 12, 178, 20);
            _maxLabel.SetBounds(12, 41, 130, 20);
            _maxTextBox.SetBounds(150, 38, 178, 20);

            // Each radio pair sits in its own panel, because WinForms makes radio buttons
            // exclusive within one container; sharing the form would let only one of the four be
            // checked.
            var rangeGroup = new Panel();
            rangeGroup.SetBounds(12, 68, 316, 48);
            _hideInRangeRadioButton.Text = "Hide points inside the range";
            _hideInRangeRadioButton.Checked = true;
            _hideInRangeRadioButton.SetBounds(0, 0, 316, 20);
            _hideOutsideRangeRadioButton.Text = "Hide points outside the range";
            _hideOutsideRangeRadioButton.SetBounds(0, 24, 316, 20);
            rangeGroup.Controls.AddRange(new Control[] { _hideInRangeRadioButton, _hideOutsideRangeRadioButton });

            var stepGroup = new Panel();
            stepGroup.SetBounds(12, 120, 316, 48);
            _singleStepRadioButton.Text = "Selected step only";
            _singleStepRadioButton.Checked = true;
            _singleStepRadioButton.SetBounds(0, 0, 316, 20);
            _allStepsRadioButton.Text = "All steps";
            _allStepsRadioButton.SetBounds(0, 24, 316, 20);
            stepGroup.Controls.AddRange(new Control[] { _singleStepRadioButton, _allStepsRadioButton });

            // The OK button has no DialogResult, so its click handler can keep the dialog open
            // when a box does not parse.
            var ok = new Button { Text = "OK" };
            ok.SetBounds(172, 170, 75, 23);
            ok.Click += OkButton_Click;
            // Setting DialogResult closes the dialog with Cancel, and CancelButton also maps Esc
            // to this button.
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            cancel.SetBounds(253, 170, 75, 23);
            AcceptButton = ok;
            CancelButton = cancel;

            Controls.AddRange(new Control[] { _minLabel, _minTextBox, _maxLabel, _maxTextBox, rangeGroup, stepGroup, ok, cancel });
        }

        /// <summary>
        /// The X variable whose range is entered.
        /// </summary>
        public IVariableDisplay Variable { get; set; }

        public IVariablePreferences Preferences { get; set; }

        /// <summary>
        /// Whether only the selected step is changed.
        /// </summary>
        public bool SingleStep
        {
            get { return _singleStepRadioButton.Checked; }
            set
            {
                _singleStepRadioButton.Checked = value;
                // Both buttons are set explicitly: unchecking the single-step button by code would
                // not check the all-steps button, and the pair would end up with nothing checked.
                _allStepsRadioButton.Checked = !value;
            }
        }

        /// <summary>
        /// Whether a curve is selected: without one, all steps are changed.
        /// </summary>
        public bool IsCurveSelected
        {
            get { return _singleStepRadioButton.Enabled; }
            set
            {
                _singleStepRadioButton.Enabled = value;
                // A disabled single-step choice forces all steps. Enabling it again leaves the
                // current choice as it is.
                if (!value)
                {
                    SingleStep = false;
                }
            }
        }

        /// <summary>
        /// Whether the points inside the range are hidden (else those outside it).
        /// </summary>
        public bool DoHideInRange => _hideInRangeRadioButton.Checked;

        public double XMin
        {
            get { return _xMin; }
            set
            {
                _xMin = value;
                // Converted once, here: if Variable or Preferences is still null, ToDisplay
                // returns the value unchanged and the box shows internal units.
                _minTextBox.Text = ToDisplay(value).ToString(CultureInfo.CurrentCulture);
            }
        }

        public double XMax
        {
            get { return _xMax; }
            set
            {
                _xMax = value;
                _maxTextBox.Text = ToDisplay(value).ToString(CultureInfo.CurrentCulture);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // Units are empty unless both Variable and Preferences are set. The label then drops
            // the parentheses and reads, for example, "X from" when no variable is given.
            string units = Variable != null && Preferences != null ? Variable.GetCurrentUnits(Preferences) : string.Empty;
            string name = Variable != null ? Variable.Name : "X";
            _minLabel.Text = string.IsNullOrEmpty(units) ? name + " from" : name + " from (" + units + ")";
            _maxLabel.Text = string.IsNullOrEmpty(units) ? name + " to" : name + " to (" + units + ")";
            base.OnLoad(e);
        }

        private double ToDisplay(double value)
        {
            return Variable != null && Preferences != null ? Variable.ConvertToDisplay(value, Preferences) : value;
        }

        private double FromDisplay(double value)
        {
            return Variable != null && Preferences != null ? Variable.ConvertFromDisplay(value, Preferences) : value;
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            double min, max;
            // Parsing uses the current culture, the same one the setters format with.
            // NumberStyles.Float accepts a sign, a decimal point and an exponent, so "1e3" gives
            // 1000, but thousands separators such as "1,000" fail.
            if (!double.TryParse(_minTextBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out min))
            {
                _minTextBox.Focus();
                return;
            }
            if (!double.TryParse(_maxTextBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out max))
            {
                _maxTextBox.Focus();
                return;
            }
            // Both values are converted only after both parse. A bad max entry therefore leaves
            // the stored min unchanged too.
            _xMin = FromDisplay(min);
            _xMax = FromDisplay(max);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
