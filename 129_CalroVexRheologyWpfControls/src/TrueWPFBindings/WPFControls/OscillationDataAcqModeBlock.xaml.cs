/*
 * Builds a one-line text summary of the oscillation acquisition mode. It writes something only
 * when transient acquisition is marked as supported. In that case it joins the mode label with the
 * content of each checked mode option.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.RheologyWpfControls.TrueWPFBindings;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls {
    /// <summary>
    /// Interaction logic for OscillationDataAcqModeBlock.xaml
    /// </summary>
    public partial class OscillationDataAcqModeBlock : UserControl {
        public OscillationDataAcqModeBlock() {
            InitializeComponent();
        }

        public override string ToString() {
            StringBuilder str = new StringBuilder();

            // If TransientSupported is unchecked, the result is an empty string with no line
            // break.
            if (this.TransientSupported.IsChecked.Value) {
                str.Append(this.AcqMode.Text);

                // Correlation and transient are checked separately, so if both are checked both
                // labels are appended with no separator between them.
                if (this.AcqModeCorrelation.IsChecked.Value) {
                    str.Append(this.AcqModeCorrelation.Content.ToString());
                }
                if (this.AcqModeTransient.IsChecked.Value) {
                    str.Append(this.AcqModeTransient.Content.ToString());
                }
                str.AppendLine();
            }

            return str.ToString();
        }
        
    }
}
