/*
 * A view typed by its base to ICTEAutoCalViewModel; the code-behind does nothing beyond loading
 * its XAML.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels.Calibrations.AutoCalibrations;

namespace CalroVex.TmaViews.Views.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Interaction logic for CTEAutoCalView.xaml
    /// </summary>
    internal partial class CTEAutoCalView : View<ICTEAutoCalViewModel>
    {
        public CTEAutoCalView()
        {
            // Loads the XAML markup and builds its elements.
            InitializeComponent();
        }
    }
}
