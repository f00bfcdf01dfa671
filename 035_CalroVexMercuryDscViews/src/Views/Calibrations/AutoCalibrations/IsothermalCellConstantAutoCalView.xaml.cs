/*
 * Code-behind for a view typed to IIsothermalCellConstantAutoCalViewModel, adding nothing beyond
 * loading its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for IsothermalCellConstantAutoCalView.xaml
    /// </summary>
    internal partial class IsothermalCellConstantAutoCalView : View<IIsothermalCellConstantAutoCalViewModel>
    {
        public IsothermalCellConstantAutoCalView()
        {
            // InitializeComponent builds the elements declared in the XAML, so it must run first.
            InitializeComponent();
        }
    }
}
