/*
 * View typed to IMdscHeatCpAutoCalViewModel whose only logic is the constructor loading its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for MdscHeatCpAutoCalView.xaml
    /// </summary>
    internal partial class MdscHeatCpAutoCalView : View<IMdscHeatCpAutoCalViewModel>
    {
        public MdscHeatCpAutoCalView()
        {
            // Creates the elements declared in the XAML for this view.
            InitializeComponent();
        }
    }
}
