/*
 * Code-behind for the cell constant calibration view, typed to the calibration data tab view
 * model; its constructor just loads the XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Cell constant calibration data.
    /// </summary>
    internal partial class KcellView : View<IDscCalibrationDataTabViewModel>
    {
        public KcellView()
        {
            InitializeComponent();
        }
    }
}
