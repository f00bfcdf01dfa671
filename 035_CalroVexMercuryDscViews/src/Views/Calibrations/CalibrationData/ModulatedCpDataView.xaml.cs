/*
 * Code-behind for the modulated heat capacity calibration view, typed to the calibration data tab
 * view model; the constructor loads only its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Modulated heat capacity calibration data.
    /// </summary>
    internal partial class ModulatedCpDataView : View<IDscCalibrationDataTabViewModel>
    {
        public ModulatedCpDataView()
        {
            InitializeComponent();
        }
    }
}
