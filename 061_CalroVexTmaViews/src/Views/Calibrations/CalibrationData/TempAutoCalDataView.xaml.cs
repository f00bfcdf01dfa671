/*
 * A view typed to ITmaCalibrationDataTabViewModel, as TmaCalibrationDataTabView is; its content is
 * declared in XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.CalData;

namespace CalroVex.TmaViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for TempAutoCalDataView.xaml
    /// </summary>
    internal partial class TempAutoCalDataView : View<ITmaCalibrationDataTabViewModel>
    {
        public TempAutoCalDataView()
        {
            // Loads the XAML markup and builds the view.
            InitializeComponent();
        }
    }
}
