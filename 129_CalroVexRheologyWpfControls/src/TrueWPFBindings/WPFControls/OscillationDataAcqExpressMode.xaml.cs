/*
 * Summarizes the oscillation express-mode acquisition settings as the save-image check box's text
 * plus a line break. The summary is given only while the control is visible.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.RheologyWpfControls.TrueWPFBindings;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls {
    /// <summary>
    /// Interaction logic for OscillationDataAcqExpressMode.xaml
    /// </summary>
    public partial class OscillationDataAcqExpressMode : UserControl {
        public OscillationDataAcqExpressMode() {
            InitializeComponent();
        }

        public override string ToString() {
            // A hidden control returns an empty string, so it adds nothing to a summary built from
            // several blocks.
            if (this.IsVisible) {
                StringBuilder str = new StringBuilder();
                str.Append(SaveImageChkBox.ToString());
                str.AppendLine();
                return str.ToString();
            }
            return string.Empty;
        }
    }
}
