/*
 * A view typed by its base to IComplianceCalViewModel, with all of its content declared in XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.TmaViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for ComplianceCalView.xaml
    /// </summary>
    internal partial class ComplianceCalView : View<IComplianceCalViewModel>
    {
        public ComplianceCalView()
        {
            // Creates the elements that the XAML markup declares.
            InitializeComponent();
        }
    }
}
