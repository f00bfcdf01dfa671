/*
 * Code-behind holding only the constructor for a View<T> over ISdtCalibrationDataTabViewModel. All
 * of its content comes from XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations;

namespace CalroVex.MercurySdtViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for SdtModulatedCpDataView.xaml
    /// </summary>
    internal partial class SdtModulatedCpDataView : View<ISdtCalibrationDataTabViewModel>
    {
        public SdtModulatedCpDataView()
        {
            InitializeComponent();
        }
    }
}
