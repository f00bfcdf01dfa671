/*
 * Code-behind for the isothermal cell constant view, typed to the calibration data tab view model;
 * the constructor loads only the XAML markup.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Isothermal cell constant calibration data.
    /// </summary>
    internal partial class IsothermalKcellView : View<IDscCalibrationDataTabViewModel>
    {
        public IsothermalKcellView()
        {
            InitializeComponent();
        }
    }
}
