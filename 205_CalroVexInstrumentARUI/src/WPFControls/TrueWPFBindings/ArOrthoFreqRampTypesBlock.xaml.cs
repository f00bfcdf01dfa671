/*
 * Summarises the frequency ramp settings one part per line. It writes the ramp-type combo first,
 * then every visible panel among SinglePanel, LogPanel, LinearPanel and DiscretePanel, each
 * trimmed.
 */
using System.Windows.Controls;
using System.Text;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;



namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    public partial class ArOrthoFreqRampTypesBlock : UserControl
    {
        public ArOrthoFreqRampTypesBlock()
        {
            this.InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(this.LogLinearDiscreteCombo.ToString().Trim());
            if (this.SinglePanel.IsVisible)
                sb.AppendLine(SinglePanel.ToString().Trim());

            // These are separate ifs rather than an else-if chain, so if several panels are
            // visible, all of them are written in this order.
            if (this.LogPanel.IsVisible)
                sb.AppendLine(LogPanel.ToString().Trim());

            if (this.LinearPanel.IsVisible)
                sb.AppendLine(LinearPanel.ToString().Trim());
            
            if (this.DiscretePanel.IsVisible)
                sb.AppendLine(DiscretePanel.ToString().Trim());

            // The outer Trim removes the final line break.
            return sb.ToString().Trim();
        }
    }
}
