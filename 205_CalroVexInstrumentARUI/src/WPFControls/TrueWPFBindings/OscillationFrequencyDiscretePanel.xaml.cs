/*
 * Summarises the discrete frequency choice, and gives an empty string while the panel is hidden.
 * When visible, it writes the checked button's content, a space and a resource text on one line.
 * The two grids' text follows on the next line.
 */
using System.Text;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    public partial class OscillationFrequencyDiscretePanel
    {
        public OscillationFrequencyDiscretePanel()
        {
            InitializeComponent();
        }

        public override string ToString()
        {
            if (IsVisible)
            {
                var sb = new StringBuilder();
                // The two buttons are checked independently. If both are checked, both contents
                // run together, and if neither is, the line starts with the space.
                if (FreqButton.IsChecked == true)
                {
                    sb.Append(FreqButton.Content);
                }

                if (AngularFreqButton.IsChecked == true)
                {
                    sb.Append(AngularFreqButton.Content);
                }

                sb.Append(" ");
                sb.Append(CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties.Resources.SummaryRadioSelectedText);
                sb.AppendLine();
                // The two grids are appended back to back with no separator between them.
                sb.Append(FreqGrid);
                sb.Append(AngularFreqGrid);

                return sb.ToString();
            }

            else return string.Empty;
        }
    }
}
