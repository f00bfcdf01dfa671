/*
 * WPF user control for the temperature report page; its constructor only loads the layout declared
 * in XAML, and the class adds no logic of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Annotations = System.Diagnostics.CodeAnalysis.SuppressMessageAttribute;

namespace CalroVex.Asphalt.Reports
{
    /// <summary>
    /// Interaction logic for TemperatureReportPage.xaml
    /// </summary>
    public partial class TemperatureReportPage : UserControl, IComponentConnector
    {
        #region -- Public Constructor --------

        public TemperatureReportPage()
        {
            InitializeComponent();
        }

        #endregion
    }
}
