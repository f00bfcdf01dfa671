/*
 * A view typed to ITmaCalibrationDataTabViewModel, like the other views here that use that
 * interface; its content is in XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.CalData;

namespace CalroVex.TmaViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for MTMACTEAutoCalDataView.xaml
    /// </summary>
    internal partial class MTMACTEAutoCalDataView : View<ITmaCalibrationDataTabViewModel>
    {
        public MTMACTEAutoCalDataView()
        {
            // Loads the markup and creates the view's elements.
            InitializeComponent();
        }
    }
}
