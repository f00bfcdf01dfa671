/*
 * Code-behind for the baseline automatic calibration view that adds nothing beyond loading its
 * XAML, leaving data and commands to its IBaselineAutoCalViewModel.
 */
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.Common.PrismUtility;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.MercurySdtViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for BaselineAutoCalView.xaml
    /// </summary>
    internal partial class BaselineAutoCalView : View<IBaselineAutoCalViewModel>
    {
        public BaselineAutoCalView()
        {
            InitializeComponent();
        }
    }
}
