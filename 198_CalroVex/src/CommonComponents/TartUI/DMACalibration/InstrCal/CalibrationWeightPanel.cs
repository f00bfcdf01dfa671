using System.Windows.Forms;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.InstrCal
{
    /// <summary>
    /// Entry for the mass of the weight the technician hangs on the DMA during the force
    /// calibration.
    /// </summary>
    public class CalibrationWeightPanel : UserControl
    {
        private readonly NumericUpDown massBox = new NumericUpDown
        {
            DecimalPlaces = 4,
            Minimum = 0m,
            Maximum = 100000m,
            Increment = 0.001m,
            Width = 100
        };

        public CalibrationWeightPanel()
        {
            var layout = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Dock = DockStyle.Fill };
            layout.Controls.Add(new Label { Text = "Calibration mass", AutoSize = true, Anchor = AnchorStyles.Left });
            layout.Controls.Add(massBox);
            Controls.Add(layout);
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        /// <summary>
        /// The mass entered; values outside the box's range are brought within it.
        /// </summary>
        public double CalibrationMass
        {
            get { return (double)massBox.Value; }
            set
            {
                decimal mass = (decimal)value;
                massBox.Value = mass < massBox.Minimum ? massBox.Minimum : (mass > massBox.Maximum ? massBox.Maximum : mass);
            }
        }
    }
}
