/*
 * XAML view of calibration data whose generic base takes IRuboTgaCalibrationDataTabViewModel; the
 * constructor loads the view's XAML layout.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.GarvaRel.ViewModels.Calibrations.CalData;

namespace CalroVex.RalvaRia.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for GartanorCurieCalDataView.xaml
    /// </summary>
    internal partial class GartanorCurieCalDataView : View<IRuboTgaCalibrationDataTabViewModel>
    {
        public GartanorCurieCalDataView()
        {
            InitializeComponent();
        }
    }
}
