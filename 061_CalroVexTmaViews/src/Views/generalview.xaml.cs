/*
 * Code-behind for a navigation view over IGeneralViewModel that hides GDM-irrelevant controls on
 * load and sets a toolbar's inner border margin whenever its size changes.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaViews.Views
{
    /// <summary>
    /// Interaction logic for GeneralView.xaml
    /// </summary>
    internal partial class GeneralView : NavigationView<IGeneralViewModel>
    {
        public GeneralView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // On a GDM instrument the expander and cooler controls are collapsed; other instrument
            // types keep the visibility set in XAML.
            if (ViewModel.Model.GetInstrumentType == MercuryInstrumentTypes.GDM)
            {
                GDMExpander.Visibility = Visibility.Collapsed;
                CoolerToggleButton.Visibility = Visibility.Collapsed;
                CoolerStateLB.Visibility = Visibility.Collapsed;
            }
        }

        private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var toolbar = sender as ToolBar;
            if (toolbar.Template.FindName("MainPanelBorder", toolbar) is FrameworkElement overflowGrid)
            {
                var r = new Thickness(0, 0, 11, 0);
                // With overflow items showing, the template's MainPanelBorder gets an 11-unit
                // right margin; otherwise it is reset to zero.
                overflowGrid.Margin = toolbar.HasOverflowItems ? r : new Thickness(0);
            }
        }
    }
}
