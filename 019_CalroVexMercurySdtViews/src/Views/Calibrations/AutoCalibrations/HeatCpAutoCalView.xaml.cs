/*
 * Code-behind for the heat capacity automatic calibration view that only loads its XAML, leaving
 * data and commands to its IHeatCpAutoCalViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations;
using CalroVex.Common.PrismUtility;

namespace CalroVex.MercurySdtViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for HeatCpAutoCalView.xaml
    /// </summary>
    internal partial class HeatCpAutoCalView : View<IHeatCpAutoCalViewModel>
    {
        public HeatCpAutoCalView()
        {
            InitializeComponent();
        }
    }
}
