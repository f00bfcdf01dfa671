/*
 * Gives the summary for the discrete frequency panel while it is visible: the checked frequency
 * kind, a fixed resource phrase, then the text of both frequency grids.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses;
using CalroVex.CommonComponents.Variables;
using System.Linq;
using System.Windows.Threading;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
    /// <summary>
    /// Interaction logic for OscillationFrequencyDiscretePanel.xaml
    /// </summary>
    public partial class OscillationFrequencyDiscretePanel : UserControl
    {

        public OscillationFrequencyDiscretePanel()
        {
            InitializeComponent();
        }
        public override string ToString()
        {
            if (this.IsVisible)
            {
                StringBuilder text = new StringBuilder();

                // If both buttons were checked, both labels would run together; if neither were
                // checked, the line would start with the space and the resource phrase.
                if (this.FreqButton.IsChecked.Value)
                {
                    text.Append(this.FreqButton.Content);
                }
                if (this.AngularFreqButton.IsChecked.Value)
                {
                    text.Append(this.AngularFreqButton.Content);
                }
                text.Append(" ");
                text.Append(CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties.Resources.SummaryRadioSelectedText);
                text.AppendLine();

                // Both grids are appended without checking which button is selected, so each
                // grid's own ToString decides what it adds.
                text.Append(this.FreqGrid.ToString());
                text.Append(this.AngularFreqGrid.ToString());

                return text.ToString();
            }
            return string.Empty;
        }
    }
}
