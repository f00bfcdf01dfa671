/*
 * Code-behind for the direct heat capacity calibration data view, typed to the calibration data
 * tab view model; the constructor only loads its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Direct heat capacity calibration data.
    /// </summary>
    internal partial class DirectCpDataView : View<IDscCalibrationDataTabViewModel>
    {
        public DirectCpDataView()
        {
            InitializeComponent();
        }
    }
}
