/*
 * Loads the XAML for a view that View<T> types to ISdtCalibrationDataTabViewModel, and adds no
 * behaviour of its own in code.
 */
using System.Windows;
using CalroVex.Common.PrismUtility;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations;

namespace CalroVex.MercurySdtViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for SdtBaselineCalDataView.xaml
    /// </summary>
    internal partial class SdtBaselineCalDataView : View<ISdtCalibrationDataTabViewModel>
    {
        public SdtBaselineCalDataView()
        {
            InitializeComponent();
        }
    }
}
