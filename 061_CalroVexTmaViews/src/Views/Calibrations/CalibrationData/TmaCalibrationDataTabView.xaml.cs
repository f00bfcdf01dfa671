/*
 * A view typed by its base to ITmaCalibrationDataTabViewModel, with its content declared in XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.CalData;

namespace CalroVex.TmaViews.Views.Calibrations.CalibrationData
{
    internal partial class TmaCalibrationDataTabView : View<ITmaCalibrationDataTabViewModel>
    {
        public TmaCalibrationDataTabView()
        {
            // Builds the elements from the markup.
            InitializeComponent();
        }
    }
}
