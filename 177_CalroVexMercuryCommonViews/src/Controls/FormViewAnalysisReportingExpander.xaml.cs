/*
 * A UserControl defined entirely in its XAML, and the constructor only loads that markup.
 */
using System.Windows.Controls;
using CalroVex.VelroLio.Controls.BatchProcessing;

namespace CalroVex.MercuryCommonViews.Controls
{
    /// <summary>
    /// Interaction logic for FormViewAnalysisReportingExpander.xaml
    /// </summary>
    public partial class FormViewAnalysisReportingExpander : UserControl
    {
        public FormViewAnalysisReportingExpander()
        {
            InitializeComponent();
        }
    }
}
