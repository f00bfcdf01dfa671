using CalroVex.Common.PrismUtility;
using CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.CalData;

namespace CalroVex.MercuryTgaViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// DTA calibration data of the TGA.
    /// </summary>
    internal partial class DtaCalDataView : View<ITgaCalibrationDataTabViewModel>
    {
        public DtaCalDataView()
        {
            InitializeComponent();
        }
    }
}
