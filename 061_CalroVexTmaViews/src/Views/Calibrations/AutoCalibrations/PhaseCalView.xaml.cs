/*
 * A view typed by its base to IPhaseCalViewModel, whose content is declared in XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.TmaViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for PhaseCalView.xaml
    /// </summary>
    internal partial class PhaseCalView : View<IPhaseCalViewModel>
    {
        public PhaseCalView()
        {
            // Builds the elements declared in the markup.
            InitializeComponent();
        }
    }
}
