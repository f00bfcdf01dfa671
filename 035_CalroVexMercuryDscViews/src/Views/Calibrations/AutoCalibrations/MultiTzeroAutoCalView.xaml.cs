/*
 * Code-behind whose base is View typed to ITzeroAutoCalViewModel; it only loads its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for MultiTzeroAutoCalView.xaml
    /// </summary>
    internal partial class MultiTzeroAutoCalView : View<ITzeroAutoCalViewModel>
    {
        public MultiTzeroAutoCalView()
        {
            // Builds the elements declared in the XAML.
            InitializeComponent();
        }
    }
}
