/*
 * Summarises the chosen frequency ramp as text. It starts with the ramp-type combo, adds the
 * FrequencySCombo text when SinglePanel is shown, then adds at most one of the log, linear or
 * discrete panels.
 */
using System.Windows.Controls;
using System.Text;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;



namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    public partial class ArFreqRampTypesBlock : UserControl
    {
        public ArFreqRampTypesBlock()
        {
            this.InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.LogLinearDiscreteCombo.ToString());
            if (this.SinglePanel.IsVisible)
            {
                sb.Append(this.FrequencySCombo.ToString());
            }
            // The else-if chain writes only the first visible panel, in the order LogPanel,
            // LinearPanel, DiscretePanel. WPF also reports IsVisible as false while the panel is
            // not in a displayed visual tree.
            if (this.LogPanel.IsVisible)
            {
                sb.Append(LogPanel.ToString());
            }
            else if (this.LinearPanel.IsVisible)
            {
                sb.Append(LinearPanel.ToString());
            }
            else if (this.DiscretePanel.IsVisible)
            {
                sb.Append(DiscretePanel.ToString());
            }
            return sb.ToString();
        }
    }
}
