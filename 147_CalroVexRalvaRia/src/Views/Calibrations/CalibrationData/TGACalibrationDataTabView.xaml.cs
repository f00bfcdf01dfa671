using System.Windows.Controls;

namespace CalroVex.RalvaRia.Views.Calibrations.CalibrationData
{
    using CalroVex.GarvaRel.ViewModels.Calibrations.CalData;
    using CalroVex.Common.PrismUtility;

    /// <summary>
    /// Interaction logic for TgaCalibrationDataTabView.xaml
    /// </summary>
    internal partial class TgaCalibrationDataTabView : View<IRuboTgaCalibrationDataTabViewModel>
    {
        /// <summary>
        /// Construcor for TgaCalibrationDataTab
        /// </summary>
        public TgaCalibrationDataTabView()
        {
            // Builds the visual tree declared in the XAML; all binding to the view model goes
            // through that markup, so this constructor holds no other logic.
            InitializeComponent();
        }

    }
}
