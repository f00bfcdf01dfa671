/*
 * A view typed by its base to ITmaAutoCalibrationTabViewModel; its content is declared in the
 * XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.TmaViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Auto calibration tab of the TMA.
    /// </summary>
    internal partial class AutoCalibrationTabView : View<ITmaAutoCalibrationTabViewModel>
    {
        public AutoCalibrationTabView()
        {
            // Builds the elements declared in the XAML markup.
            InitializeComponent();
        }
    }
}
