/*
 * A view typed to ITmaCalibrationDataTabViewModel, the same view-model interface as
 * TmaCalibrationDataTabView; its content is in XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.CalData;

namespace CalroVex.TmaViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for CTEAutoCalDataView.xaml
    /// </summary>
    internal partial class CTEAutoCalDataView : View<ITmaCalibrationDataTabViewModel>
    {
        public CTEAutoCalDataView()
        {
            // Builds the elements from the markup.
            InitializeComponent();
        }
    }
}
