/*
 * Shows one temperature reading and its matching thermistor reading from the first zone of an AR
 * results file. Each value appears as text with one decimal place.
 */
using System.Windows.Controls;

using UserControl = System.Windows.Controls.UserControl;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.Variables;
namespace CalroVex.Asphalt.Reports
{
    /// <summary>
    /// Interaction logic for TemperatureCheckingReportPage.xaml
    /// </summary>
    public partial class TemperatureCheckingReportPage : UserControl
    {
        #region Constructors

        public TemperatureCheckingReportPage(ResultsFileAr resultsFile)
        {
            InitializeComponent();
            
            // Only point 0 is read, so any later points in the matrix never appear on this page.
            double temperature = resultsFile[0].Matrix.GetDouble(VariableConstants.Temperature, 0);
            double thermistor = resultsFile[0].Matrix.GetDouble(ARVariableConstants.UHPAdjustmentTemperature, 0);
            // "{0:0.0}" rounds to one decimal using the current culture, e.g. 24.96 shows as
            // "25.0".
            TemperatureText.Text = string.Format("{0:0.0}", temperature);
            ThermistorText.Text = string.Format("{0:0.0}", thermistor);
        }
        #endregion
    }

}
