/*
 * Navigation view over IGeneralViewModel whose size-changed handler, given a ToolBar as sender,
 * adjusts two parts of the toolbar's template. The overflow grid shows, and the main panel's right
 * margin widens, only while the toolbar has overflow items, so both parts switch together.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.MercurySdtViewModels.ViewModels;
using CalroVex.Common.PrismUtility;

namespace CalroVex.MercurySdtViews.Views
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
            // Nothing to do here
        }

        private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var toolbar = sender as ToolBar;
            //https://docs.microsoft.com/en-us/dotnet/api/system.windows.controls.toolbar.template?view=netframework-4.8
            //"overflowGrid" is the default Default Template is showed in Remarks.
            if (toolbar.Template.FindName("OverflowGrid", toolbar) is FrameworkElement overflowGrid)
            {
                overflowGrid.Visibility = toolbar.HasOverflowItems ? Visibility.Visible : Visibility.Collapsed;
            }

            if (toolbar.Template.FindName("MainPanelBorder", toolbar) is FrameworkElement mainPanelBorder)
            {
                // With overflow the border gets 0,0,11,0, leaving 11 units on its right; without
                // overflow all four sides drop to zero.
                var bigMargin = new Thickness(0, 0, 11, 0);
                mainPanelBorder.Margin = toolbar.HasOverflowItems ? bigMargin : new Thickness(0);
            }
        }    
    }
}
