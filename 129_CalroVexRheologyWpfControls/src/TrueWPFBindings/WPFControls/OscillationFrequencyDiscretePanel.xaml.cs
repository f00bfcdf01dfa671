/*
 * Summarizes the discrete oscillation frequency settings while the panel is visible. The first
 * line names the checked unit option, frequency or angular frequency, followed by a shared
 * "selected" text from the resources. Both frequency grids' text is then appended below, whichever
 * option is checked. A hidden panel returns an empty string.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses.ScalarWrappers;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls {
    /// <summary>
    /// Interaction logic for OscillationFrequencyDiscretePanel.xaml
    /// </summary>
    public partial class OscillationFrequencyDiscretePanel : UserControl {
        public OscillationFrequencyDiscretePanel() {
            InitializeComponent();
        }

        public override string ToString() {
            if (this.IsVisible) {
                StringBuilder str = new StringBuilder();
                // Each button's content is added only if it is checked. With neither checked, the
                // line starts with the space before the resource text.
                if (this.FreqButton.IsChecked.Value) {
                    str.Append(this.FreqButton.Content);
                }
                if (this.AngularFreqButton.IsChecked.Value) {
                    str.Append(this.AngularFreqButton.Content);
                }
                str.Append(" ");
                str.Append(CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties.Resources.SummaryRadioSelectedText);
                str.AppendLine();
                // Both grids are appended without a separator or line break, so each grid's own
                // ToString output controls the layout.
                str.Append(FreqGrid.ToString());
                str.Append(AngularFreqGrid.ToString());
                return str.ToString();
            }
            return string.Empty;
        }
    }
}
