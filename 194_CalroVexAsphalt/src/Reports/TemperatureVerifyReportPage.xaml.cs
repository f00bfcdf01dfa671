/*
 * Lists every recorded point of the first zone of an AR results file as a row that pairs a
 * temperature with its thermistor reading. The constructor walks the zone's matrix from index 0 to
 * PointCount, wraps each pair in a DataPoint and binds the finished list to ItemListView.
 * DataPoint keeps the values as preformatted strings, so the list view displays them as they are.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;

using UserControl = System.Windows.Controls.UserControl;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.Variables;
namespace CalroVex.Asphalt.Reports
{
    /// <summary>
    /// Interaction logic for TemperatureVerifyReportPage.xaml
    /// </summary>
    public partial class TemperatureVerifyReportPage : UserControl
    {
        public TemperatureVerifyReportPage(ResultsFileAr resultsFile)
        {
            InitializeComponent();

            var list = new List<DataPoint>();
            var zone = resultsFile[0];
            // A null zone leaves the list empty, and the view then shows no rows.
            if (zone != null)
            {
                int size = zone.Matrix.PointCount;
                for (int i = 0; i < size; i++)
                {
                    double temperature = resultsFile[0].Matrix.GetDouble(VariableConstants.Temperature, i);
                    double thermistor = resultsFile[0].Matrix.GetDouble(ARVariableConstants.UHPAdjustmentTemperature, i);
                    list.Add(new DataPoint(temperature, thermistor));
                }
            }

            // The source is set once, after the list is complete, so the view gets every row in
            // one assignment.
            ItemListView.ItemsSource = list;

        }

    }

    /// <summary>
    /// Holds one row's display text, not the raw numbers.
    /// </summary>
    public class DataPoint
    {
        public string Temperature { get; set; }
        public string Thermistor { get; set; }
        /// <summary>
        /// t1 fills Temperature and t2 fills Thermistor, each rounded to one decimal, e.g. 150.26
        /// becomes "150.3".
        /// </summary>
        public DataPoint(double t1, double t2)
        {
            Temperature = string.Format("{0:0.0}", t1);
            Thermistor = string.Format("{0:0.0}", t2);
        }

    }
}
