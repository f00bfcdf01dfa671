/*
 * Code-behind for the temperature calibration data view, typed to the calibration data tab view
 * model; its constructor only loads XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Temperature calibration data.
    /// </summary>
    internal partial class TempCalDataView : View<IDscCalibrationDataTabViewModel>
    {
        public TempCalDataView()
        {
            InitializeComponent();
        }
    }
}
