/*
 * Code-behind for the temperature calibration data view that only loads its XAML; it shares the
 * ISdtCalibrationDataTabViewModel type with the weight calibration data view.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations;
using CalroVex.Common.PrismUtility;

namespace CalroVex.MercurySdtViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for SdtTemperatureCalDataView.xaml
    /// </summary>
    internal partial class SdtTemperatureCalDataView : View<ISdtCalibrationDataTabViewModel>
    {
        public SdtTemperatureCalDataView()
        {
           InitializeComponent();
        }
    }
}
