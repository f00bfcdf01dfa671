/*
 * Code-behind for the Tzero calibration view, typed to the calibration data tab view model; the
 * constructor does nothing but load XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Tzero calibration data.
    /// </summary>
    internal partial class TzeroCalView : View<IDscCalibrationDataTabViewModel>
    {
        public TzeroCalView()
        {
            InitializeComponent();
        }
    }
}
