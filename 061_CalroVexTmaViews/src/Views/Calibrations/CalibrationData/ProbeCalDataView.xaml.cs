/*
 * A view typed by its base to IProbeCalDataViewModel; its content is declared in XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.CalData;

namespace CalroVex.TmaViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for ProbeCalDataView.xaml
    /// </summary>
    internal partial class ProbeCalDataView : View<IProbeCalDataViewModel>
    {
        public ProbeCalDataView()
        {
            // Builds the elements declared in its markup.
            InitializeComponent();
        }
    }
}
