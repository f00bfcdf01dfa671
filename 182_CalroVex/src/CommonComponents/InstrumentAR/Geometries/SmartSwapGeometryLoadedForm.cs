/*
 * Builds a small fixed-size dialog entirely in code, with one label and an OK button. The
 * GeometryName property keeps the name in the label's Tag and also shows it as the label's text.
 */
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR.Properties;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Tells the user which geometry a smart swap reading selected.
    /// </summary>
    public class SmartSwapGeometryLoadedForm : Form
    {
        private readonly Label _geometryLabel;

        public SmartSwapGeometryLoadedForm()
        {
            Text = Resources.SmartSwapAdapter;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 110);

            _geometryLabel = new Label { Location = new Point(12, 12), Size = new Size(336, 50) };
            // Giving the button DialogResult.OK means that pressing it closes the form with OK
            // when the form is shown with ShowDialog. Making it the AcceptButton lets Enter press
            // it too.
            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(273, 75) };

            Controls.Add(_geometryLabel);
            Controls.Add(okButton);
            AcceptButton = okButton;
        }

        /// <summary>
        /// Name of the geometry that was loaded; shown in the dialog.
        /// </summary>
        public string GeometryName
        {
            // Only the setter writes Tag, so this returns the last name set, or null before any
            // name is set.
            get { return _geometryLabel.Tag as string; }
            set
            {
                _geometryLabel.Tag = value;
                _geometryLabel.Text = value;
            }
        }
    }
}
