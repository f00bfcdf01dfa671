/*
 * WPF user control for the first report page; ReportHelper frames page one with its TopLevel,
 * TopLevelPanel and ContentPanel elements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace CalroVex.Asphalt.Reports
{
    public partial class ReportFrontPage : UserControl

    {
        #region -- Public Constructor --------

        public ReportFrontPage()
        {
            InitializeComponent();
        }

        #endregion
    }
}
