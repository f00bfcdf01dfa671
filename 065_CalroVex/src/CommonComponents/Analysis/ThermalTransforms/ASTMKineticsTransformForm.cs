/*
 * A fixed dialog that picks which temperature the ASTM kinetics transformation takes from each
 * run. The three radio buttons share the form as their parent, so checking one unchecks the
 * others. The text box for the conversion level is enabled only while that choice is checked.
 * UseConversion decides whether the conversion choice is offered at all, and must be set before
 * KineticsMode can select it. QueryForm shows the dialog and reopens it until the choice is usable
 * or the user cancels.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Asks which temperature the ASTM kinetics transformation takes from each run: the peak
    /// maximum, the onset, or the temperature at a conversion level (only offered when the runs
    /// carry a kinetics conversion analysis).
    /// </summary>
    public class ASTMKineticsTransformForm : Form
    {
        private readonly ASTMKineticsTransformation _transformation;
        private readonly RadioButton _peakMaxRadioButton = new RadioButton { Text = "Peak maximum", AutoSize = true };
        private readonly RadioButton _onsetRadioButton = new RadioButton { Text = "Onset", AutoSize = true };
        private readonly RadioButton _conversionRadioButton = new RadioButton { Text = "Conversion level", AutoSize = true };
        private readonly TextBox _conversionTextBox = new TextBox();

        public ASTMKineticsTransformForm(ASTMKineticsTransformation transformation)
        {
            _transformation = transformation;

            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 150);

            _peakMaxRadioButton.Location = new Point(12, 12);
            _onsetRadioButton.Location = new Point(12, 38);
            _conversionRadioButton.Location = new Point(12, 64);
            _conversionTextBox.SetBounds(150, 62, 130, 20);
            // Keeps the level box usable only while its radio button is checked, whether the user
            // or code changes the check.
            _conversionRadioButton.CheckedChanged += (s, e) => _conversionTextBox.Enabled = _conversionRadioButton.Checked;

            // Each button's DialogResult closes the modal dialog with that result. Enter and Esc
            // act as OK and Cancel through AcceptButton and CancelButton.
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 112) };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 112) };
            AcceptButton = okButton;
            CancelButton = cancelButton;

            Controls.AddRange(new Control[] { _peakMaxRadioButton, _onsetRadioButton, _conversionRadioButton, _conversionTextBox, okButton, cancelButton });
            // Starts on peak maximum, which also leaves the conversion box disabled.
            KineticsMode = KineticsTempType.PeakMax;
        }

        public KineticsTempType KineticsMode
        {
            get
            {
                // Conversion is checked first, then onset, and anything else counts as peak
                // maximum, so a state with no button checked reads as PeakMax.
                if (_conversionRadioButton.Checked) return KineticsTempType.Conversion;
                if (_onsetRadioButton.Checked) return KineticsTempType.Onset;
                return KineticsTempType.PeakMax;
            }
            set
            {
                _peakMaxRadioButton.Checked = value == KineticsTempType.PeakMax;
                _onsetRadioButton.Checked = value == KineticsTempType.Onset;
                // Conversion is only checked while its button is enabled. Asking for Conversion
                // while it is disabled leaves all three unchecked, and the getter then returns
                // PeakMax.
                _conversionRadioButton.Checked = value == KineticsTempType.Conversion && _conversionRadioButton.Enabled;
                _conversionTextBox.Enabled = _conversionRadioButton.Checked;
            }
        }

        /// <summary>
        /// Conversion level as a fraction between 0 and 1; NaN while the entry is not a number.
        /// </summary>
        public double ConversionLevel
        {
            get
            {
                double value;
                // The text is read in the current culture, so a value written by the setter reads
                // back the same; text like "abc" gives NaN.
                return double.TryParse(_conversionTextBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : double.NaN;
            }
            set { _conversionTextBox.Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// Whether the conversion level choice is offered.
        /// </summary>
        public bool UseConversion
        {
            get { return _conversionRadioButton.Enabled; }
            set
            {
                _conversionRadioButton.Enabled = value;
                // Withdrawing the conversion choice while it is checked moves the selection to
                // peak maximum, so a button stays checked.
                if (!value && _conversionRadioButton.Checked)
                {
                    _peakMaxRadioButton.Checked = true;
                }
                _conversionTextBox.Enabled = _conversionRadioButton.Checked;
            }
        }

        /// <summary>
        /// Shows the form; true when it is accepted with a usable choice (a conversion level must
        /// lie strictly between 0 and 1).
        /// </summary>
        public bool QueryForm()
        {
            // Each OK with Conversion checked and a level outside 0 to 1 reopens the dialog. Both
            // ends are excluded, and NaN fails both tests, so 0, 1 and unparsable text all reopen
            // it while 0.25 is accepted. Any result other than OK ends the loop with false.
            while (ShowDialog(CalroVex.Utils.MainApp.App?.MainForm) == DialogResult.OK)
            {
                if (KineticsMode != KineticsTempType.Conversion)
                {
                    return true;
                }
                double level = ConversionLevel;
                if (level > 0 && level < 1)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
