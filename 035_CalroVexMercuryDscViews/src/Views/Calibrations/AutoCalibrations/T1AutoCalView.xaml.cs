/*
 * Code-behind for a view typed to IT1AutoCalViewModel, with no logic beyond loading its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for T1AutoCalView.xaml
    /// </summary>
    internal partial class T1AutoCalView : View<IT1AutoCalViewModel>
    {
        public T1AutoCalView()
        {
            // Builds the elements declared in the markup.
            InitializeComponent();
        }
    }
}
