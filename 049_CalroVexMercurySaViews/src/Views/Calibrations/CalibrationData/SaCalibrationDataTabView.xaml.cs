using System.Windows;
using CalroVex.MercurySaViewModels.ViewModels.Calibrations.CalData;

namespace CalroVex.MercurySaViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for SaCalibrationDataTabView.xaml
    /// </summary>
    internal partial class SaCalibrationDataTabView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaCalibrationDataTabView"/> class.
        /// </summary>
        public SaCalibrationDataTabView()
        {
            // The view has no code-behind logic; its whole behaviour comes from the XAML and the
            // bound view model.
            InitializeComponent();
        }
    }
}
