using System.Globalization;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;

namespace CalroVex.CommonComponents.TartUI.DMACalibration.ClampCal
{
    /// <summary>
    /// Shows the compliance bar (spacer) of the clamp being calibrated: its length, width and
    /// thickness, and the compliance computed from them.
    /// </summary>
    public class ComplianceBarPanel : UserControl
    {
        private readonly Label lengthLabel = new Label { AutoSize = true };
        private readonly Label widthLabel = new Label { AutoSize = true };
        private readonly Label thicknessLabel = new Label { AutoSize = true };
        private readonly Label complianceLabel = new Label { AutoSize = true };
        private DMAClampGeometry clamp;
        private bool filmTension;

        public ComplianceBarPanel()
        {
            var layout = new FlowLayoutPanel
            {
                FlowDirection = FlowDirection.TopDown,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Dock = DockStyle.Fill
            };
            layout.Controls.Add(lengthLabel);
            layout.Controls.Add(widthLabel);
            layout.Controls.Add(thicknessLabel);
            layout.Controls.Add(complianceLabel);
            Controls.Add(layout);
        }

        /// <summary>
        /// Takes the clamp whose bar is shown; filmTension selects the film bar (the sample's own
        /// length) rather than the bending bar.
        /// </summary>
        public void UpdateFromClamp(DMAClampGeometry dmaGeom, bool filmComplFlag)
        {
            clamp = dmaGeom;
            filmTension = filmComplFlag;
            CalculateComplianceBarCompliance();
        }

        /// <summary>
        /// Computes the bar compliance of the clamp (stored on the clamp) and shows it.
        /// </summary>
        public void CalculateComplianceBarCompliance()
        {
            if (clamp == null)
            {
                return;
            }
            double compliance = DMAClampComplianceBar.CalculateComplianceBar(clamp, filmTension);
            // Dimensions are kept in metres and shown in millimetres.
            lengthLabel.Text = "L: " + (clamp.ClampSpacerLength * 1000.0).ToString("0.###", CultureInfo.CurrentCulture) + " mm";
            widthLabel.Text = "W: " + (clamp.ClampSpacerWidth * 1000.0).ToString("0.###", CultureInfo.CurrentCulture) + " mm";
            thicknessLabel.Text = "T: " + (clamp.ClampSpacerThickness * 1000.0).ToString("0.###", CultureInfo.CurrentCulture) + " mm";
            complianceLabel.Text = "C: " + compliance.ToString("G5", CultureInfo.CurrentCulture);
        }
    }
}
