/*
 * Code-behind for the baseline conditioning auto-calibration view. It only loads the XAML, and the
 * base class types its view model as IBaselineConditioningAutoCalViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercuryDscViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for BaselineConditioningAutoCalView.xaml
    /// </summary>
    internal partial class BaselineConditioningAutoCalView : View<IBaselineConditioningAutoCalViewModel>
    {
        public BaselineConditioningAutoCalView()
        {
            InitializeComponent();
        }
    }
}
