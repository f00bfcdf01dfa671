/*
 * Summarizes the force precision choice as text: the label, then the caption of whichever of the
 * standard or enhanced options is checked.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.Controls
{
    /// <summary>
    /// Interaction logic for DMATransientZeroingTimingV2.xaml
    /// </summary>
    public partial class DMATransientZeroingTimingV2 : UserControl
    {
        public DMATransientZeroingTimingV2()
        {
            InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder StrBld = new StringBuilder();

            StrBld.Append(ForcePrecisionLabel.Content.ToString() + ": ");

            // Both options are tested separately, so two checked options give two lines and none
            // gives only the label and colon.
            if (StandardRadio.IsChecked == true)
                StrBld.AppendLine(StandardRadio.Content.ToString());

            if (EnhancedRadio.IsChecked == true)
                StrBld.AppendLine(EnhancedRadio.Content.ToString());

            return StrBld.ToString();
        }
    }
}
