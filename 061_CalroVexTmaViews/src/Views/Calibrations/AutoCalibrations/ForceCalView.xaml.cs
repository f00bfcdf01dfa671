/*
 * A view typed by its base to IForceCalViewModel; its layout lives in the XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.TmaViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for ForceCalView.xaml
    /// </summary>
    internal partial class ForceCalView : View<IForceCalViewModel>
    {
        public ForceCalView()
        {
            // Builds the view's elements from its markup.
            InitializeComponent();
        }
    }
}
