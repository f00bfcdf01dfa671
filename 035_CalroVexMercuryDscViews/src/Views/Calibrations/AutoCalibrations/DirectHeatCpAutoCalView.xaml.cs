/*
 * Code-behind for a view typed to IDirectHeatCpAutoCalViewModel; it adds no logic beyond loading
 * its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for DirectHeatCpAutoCalView.xaml
    /// </summary>
    internal partial class DirectHeatCpAutoCalView : View<IDirectHeatCpAutoCalViewModel>
    {
        public DirectHeatCpAutoCalView()
        {
            // Builds the markup's elements before the view is used.
            InitializeComponent();
        }
    }
}
