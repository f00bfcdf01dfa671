using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.MercurySdtViews.Views.Calibrations.AutoCalibrations;

/// <summary>
/// Interaction logic for HeatFlowAutoCalView.xaml.
/// </summary>
internal partial class HeatFlowAutoCalView : View<IHeatFlowAutoCalViewModel>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="HeatFlowAutoCalView"/> class.
    /// </summary>
    public HeatFlowAutoCalView()
    {
        // Loads the XAML-defined sample name, pan and operator fields.
        InitializeComponent();
    }
}
