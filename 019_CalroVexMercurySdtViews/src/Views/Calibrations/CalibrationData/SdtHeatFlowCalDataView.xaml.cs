/*
 * Declares a View<T> typed to ISdtCalibrationDataTabViewModel. Its only code is the constructor,
 * which loads the XAML-defined content.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations;

namespace CalroVex.MercurySdtViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for SdtHeatFlowCalDataView.xaml
    /// </summary>
    internal partial class SdtHeatFlowCalDataView : View<ISdtCalibrationDataTabViewModel>
    {
        public SdtHeatFlowCalDataView()
        {
            InitializeComponent();
        }
    }
}
