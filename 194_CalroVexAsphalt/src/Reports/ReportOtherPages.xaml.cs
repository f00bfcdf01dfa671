/*
 * Frame control for every report page after the first; ReportHelper places the handler's page
 * content in its ContentPanel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace CalroVex.Asphalt.Reports
{
    public partial class ReportOtherPages : UserControl
    {
        public ReportOtherPages()
        {
            InitializeComponent();
        }
    }
}
