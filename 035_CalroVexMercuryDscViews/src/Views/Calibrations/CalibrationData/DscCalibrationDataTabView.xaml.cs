/*
 * Code-behind for the DSC calibration data tab, typed to the calibration data tab view model; its
 * constructor does nothing but load the XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Calibration data tab of the DSC.
    /// </summary>
    internal partial class DscCalibrationDataTabView : View<IDscCalibrationDataTabViewModel>
    {
        public DscCalibrationDataTabView()
        {
            InitializeComponent();
        }
    }
}
