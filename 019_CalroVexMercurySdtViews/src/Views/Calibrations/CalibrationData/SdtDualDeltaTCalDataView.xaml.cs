/*
 * Uses the same ISdtCalibrationDataTabViewModel type argument as the tab view. Its constructor
 * only builds the UI declared in XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations;

namespace CalroVex.MercurySdtViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for SdtDualDeltaTCalDataView.xaml
    /// </summary>
    internal partial class SdtDualDeltaTCalDataView : View<ISdtCalibrationDataTabViewModel>
    {
        public SdtDualDeltaTCalDataView()
        {
            InitializeComponent();
        }
    }
}
