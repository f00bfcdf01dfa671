/*
 * Code-behind for the weight calibration data view that only loads its XAML; it uses the same
 * ISdtCalibrationDataTabViewModel type as the temperature view.
 */
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations;
using CalroVex.Common.PrismUtility;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.MercurySdtViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for SdtWeightCalDataView.xaml
    /// </summary>
    internal partial class SdtWeightCalDataView : View<ISdtCalibrationDataTabViewModel>
    {
        public SdtWeightCalDataView()
        {
            InitializeComponent();
        }
    }
}
