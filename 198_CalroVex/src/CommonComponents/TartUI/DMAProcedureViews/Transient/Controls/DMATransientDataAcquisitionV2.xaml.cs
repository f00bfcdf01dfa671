/*
 * Builds a one-line text summary of the data acquisition setting: the section label, then the
 * option's caption followed by the localized Enabled or Disabled string.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.TartUI.Properties;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.Controls
{
    /// <summary>
    /// Interaction logic for DMATransientDataAcquisitionV2.xaml
    /// </summary>
    public partial class DMATransientDataAcquisitionV2 : UserControl
    {
        public DMATransientDataAcquisitionV2()
        {
            InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder StrBld = new StringBuilder();

            StrBld.Append(DataAcquisitionLabel.Content.ToString() + ": ");

            // IsChecked is a nullable bool, so comparing with true treats both unchecked and
            // indeterminate as Disabled.
            StrBld.AppendLine(Link_ProcedureMeasureAgainAfterEquil_D.Content.ToString() + ": " +
                    (Link_ProcedureMeasureAgainAfterEquil_D.IsChecked == true ? Properties.TartUI.Enabled :
                    Properties.TartUI.Disabled));

            return StrBld.ToString();
        }
    }
}
