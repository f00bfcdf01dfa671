/*
 * Code-behind for a navigation view bound to IGeneralViewModel; its only logic adjusts parts of
 * the toolbar's template on resize, so the overflow area shows only while the toolbar has items in
 * overflow.
 */
using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercurySaViewModels.ViewModels;

namespace CalroVex.MercurySaViews.Views
{
    internal partial class GeneralView : NavigationView<IGeneralViewModel>
    {
        public GeneralView()
        {
            InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// This shows/hides the overflow corner in toolbar
        /// </summary>
        private void FrameworkElement_OnSizeChanged(object sender, System.Windows.SizeChangedEventArgs e)
        {
            ToolBar toolBar = sender as ToolBar;

            // FindName searches the toolbar's control template; if the template has no part with
            // that name it yields null and this step is skipped.
            FrameworkElement overflowGrid = toolBar.Template.FindName("OverflowGrid", toolBar) as FrameworkElement;
            if (overflowGrid != null)
            {
                overflowGrid.Visibility = toolBar.HasOverflowItems ? Visibility.Visible : Visibility.Collapsed;
            }

            FrameworkElement mainPanelBorder = toolBar.Template.FindName("MainPanelBorder", toolBar) as FrameworkElement;
            if (mainPanelBorder != null)
            {
                // With overflow items the main panel is pulled in by 11 on the right, leaving room
                // for the overflow grid; otherwise its margin is zero.
                Thickness margin = new Thickness(0, 0, 11, 0);
                mainPanelBorder.Margin = toolBar.HasOverflowItems ? margin : new Thickness(0);
            }
        }
    }
}
