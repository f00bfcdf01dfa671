/*
 * Code-behind for the cell conditioning auto-calibration view. It only loads the XAML, and the
 * base class types its view model as ICellConditioningAutoCalViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for CellConditioningAutoCalView.xaml
    /// </summary>
    internal partial class CellConditioningAutoCalView : View<ICellConditioningAutoCalViewModel>
    {
        public CellConditioningAutoCalView()
        {
            InitializeComponent();
        }
    }
}
