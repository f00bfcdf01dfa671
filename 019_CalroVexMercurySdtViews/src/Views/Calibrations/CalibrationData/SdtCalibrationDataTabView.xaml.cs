/*
 * Tab view over ISdtCalibrationDataTabViewModel, typed through View<T>. Its code-behind does
 * nothing beyond loading the markup in the constructor.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations;

namespace CalroVex.MercurySdtViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for SdtCalibrationDataTabView.xaml
    /// </summary>
    internal partial class SdtCalibrationDataTabView : View<ISdtCalibrationDataTabViewModel>
    {
        public SdtCalibrationDataTabView()
        {
            InitializeComponent();
        }

    }
}
