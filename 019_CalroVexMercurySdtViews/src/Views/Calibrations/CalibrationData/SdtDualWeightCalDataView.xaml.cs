/*
 * Another View<T> over ISdtCalibrationDataTabViewModel. The code-behind has no logic beyond
 * InitializeComponent loading its markup.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations;

namespace CalroVex.MercurySdtViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for SdtDualWeightCalDataView.xaml
    /// </summary>
    internal partial class SdtDualWeightCalDataView : View<ISdtCalibrationDataTabViewModel>
    {
        public SdtDualWeightCalDataView()
        {
            InitializeComponent();
        }
    }
}
