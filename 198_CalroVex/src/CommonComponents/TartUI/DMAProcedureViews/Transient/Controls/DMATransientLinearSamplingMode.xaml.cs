/*
 * Reports which linear sampling mode is selected by appending the caption of each checked mode
 * option after the sampling mode label.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.Controls
{
    /// <summary>
    /// Interaction logic for DMATransientLinearSamplingMode.xaml
    /// </summary>
    public partial class DMATransientLinearSamplingModeV2 : UserControl
    {
        public DMATransientLinearSamplingModeV2()
        {
            InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder StrBld = new StringBuilder();

            StrBld.Append(SamplingModeLabel.Content.ToString() + ": ");

            // The three checks are independent, so every checked option adds its own line. If none
            // is checked, the result ends at the label and colon with no line break.
            if (PointsPerSecond.IsChecked == true)
                StrBld.AppendLine(PointsPerSecond.Content.ToString() );

            if (SecondsPoint.IsChecked == true)
                StrBld.AppendLine(SecondsPoint.Content.ToString() );

            if (NumberPoints.IsChecked == true)
                StrBld.AppendLine(NumberPoints.Content.ToString() );

            return StrBld.ToString();
        }
    }
}
