/*
 * View typed to ITzeroAutoCalViewModel, the same interface MultiTzeroAutoCalView uses; it only
 * loads its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for TzeroAutoCalView.xaml
    /// </summary>
    internal partial class TzeroAutoCalView : View<ITzeroAutoCalViewModel>
    {
        public TzeroAutoCalView()
        {
            // Creates the elements declared in the markup.
            InitializeComponent();
        }
    }
}
