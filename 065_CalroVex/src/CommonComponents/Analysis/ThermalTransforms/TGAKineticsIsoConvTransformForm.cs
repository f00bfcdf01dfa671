using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.Analysis.ThermalTransforms
{
    /// <summary>
    /// Asks for the conversion level at which the TGA iso-conversion kinetics transformation
    /// evaluates the conversion models.
    /// </summary>
    public class TGAKineticsIsoConvTransformForm : Form
    {
        private readonly TGAKineticsIsoConvTransformation _transformation;
        private readonly Label _rangeLabel = new Label { AutoSize = true };
        private readonly TextBox _levelTextBox = new TextBox();

        public TGAKineticsIsoConvTransformForm(TGAKineticsIsoConvTransformation transformation)
        {
            _transformation = transformation;

            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 110);

            var levelLabel = new Label { Text = "Conversion level", AutoSize = true, Location = new Point(12, 15) };
            _levelTextBox.SetBounds(150, 12, 130, 20);
            _rangeLabel.Location = new Point(12, 45);

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 75) };
            var cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(213, 75) };
            AcceptButton = okButton;
            CancelButton = cancelButton;

            Controls.AddRange(new Control[] { levelLabel, _levelTextBox, _rangeLabel, okButton, cancelButton });
        }

        /// <summary>
        /// Conversion level as a fraction between 0 and 1; NaN while the entry is not a number.
        /// </summary>
        public double ConversionLevel
        {
            get
            {
                double value;
                return double.TryParse(_levelTextBox.Text, NumberStyles.Float, CultureInfo.CurrentCulture, out value) ? value : double.NaN;
            }
            set { _levelTextBox.Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        /// <summary>
        /// Shows the form with the two bounds the transformation passes (the temperature range of
        /// the conversion models); true when it is accepted with a level strictly between 0 and 1.
        /// </summary>
        public bool QueryForm(double bound1, double bound2)
        {
            _rangeLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0:G4} - {1:G4}", Math.Min(bound1, bound2), Math.Max(bound1, bound2));
            while (ShowDialog(CalroVex.Utils.MainApp.App?.MainForm) == DialogResult.OK)
            {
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
