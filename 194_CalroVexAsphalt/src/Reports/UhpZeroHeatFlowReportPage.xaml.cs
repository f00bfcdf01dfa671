/*
 * Code-behind for a report page control; its constructor only loads the page's XAML content.
 */
using System.Windows.Controls;

namespace CalroVex.Asphalt.Reports
{
    /// <summary>
    /// Interaction logic for UhpZeroHeatFlowReportPage.xaml
    /// </summary>
    public partial class UhpZeroHeatFlowReportPage : UserControl
    {
        public UhpZeroHeatFlowReportPage()
        {
            InitializeComponent();
        }
    }
}
