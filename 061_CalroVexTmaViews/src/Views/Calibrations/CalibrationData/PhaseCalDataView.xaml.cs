/*
 * Code-behind for a view typed to IPhaseCalDataViewModel through View; construction only builds
 * the controls declared in its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.CalData;

namespace CalroVex.TmaViews.Views.Calibrations.CalibrationData
{
    /// <summary>
    /// Interaction logic for PhaseCalDataView.xaml
    /// </summary>
    internal partial class PhaseCalDataView : View<IPhaseCalDataViewModel>
    {
        public PhaseCalDataView()
        {
            InitializeComponent();
        }
    }
}
