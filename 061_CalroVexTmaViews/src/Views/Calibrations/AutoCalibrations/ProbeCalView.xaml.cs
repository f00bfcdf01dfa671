/*
 * A view typed by its base to IProbeCalViewModel; its layout and content come from its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.TmaViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for ProbeCalView.xaml
    /// </summary>
    internal partial class ProbeCalView : View<IProbeCalViewModel>
    {
        public ProbeCalView()
        {
            // Loads the XAML markup into this view.
            InitializeComponent();
        }
    }
}
