/*
 * Code-behind for the weight automatic calibration view that only loads its XAML, leaving its data
 * to IWeightAutoCalViewModel.
 */
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.Common.PrismUtility;

namespace CalroVex.MercurySdtViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for WeightAutoCalView.xaml
    /// </summary>
    internal partial class WeightAutoCalView : View<IWeightAutoCalViewModel>
    {
        public WeightAutoCalView()
        {
            InitializeComponent();
        }
    }
}
