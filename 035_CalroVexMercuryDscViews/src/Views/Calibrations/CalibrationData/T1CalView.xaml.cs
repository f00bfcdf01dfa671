/*
 * Code-behind for the T1 calibration view, typed to the calibration data tab view model; the
 * constructor only loads its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// T1 calibration data.
    /// </summary>
    internal partial class T1CalView : View<IDscCalibrationDataTabViewModel>
    {
        public T1CalView()
        {
            InitializeComponent();
        }
    }
}
