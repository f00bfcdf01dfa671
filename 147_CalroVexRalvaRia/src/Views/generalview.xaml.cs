using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.GarvaRel.ViewModels;

namespace CalroVex.RalvaRia.Views
{
    /// <summary>
    ///     Interaction logic for GeneralView.xaml
    /// </summary>
    internal partial class GeneralView : NavigationView<IRuboGeneralViewModel>
    {

        #region Public Constructors

        public GeneralView()
        {
            InitializeComponent();
        }
        #endregion
        #region Event Handlers

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        ///     Adjusts the main panel border margin when the toolbar has overflow items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrameworkElement_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var toolbar = sender as ToolBar;
            // Only toolbar templates that define a "MainPanelBorder" part are adjusted; otherwise
            // the handler does nothing.
            if (!(toolbar.Template.FindName("MainPanelBorder", toolbar) is FrameworkElement mainPanelBorder))
                return;
            // An 11-unit right margin keeps the panel clear of the overflow button while items
            // overflow; with no overflow the margin is zero.
            var scrolledMarinPanelBorderThickness = new Thickness(0, 0, 11, 0);
            mainPanelBorder.Margin = toolbar.HasOverflowItems ? scrolledMarinPanelBorderThickness : new Thickness(0);
        }

        #endregion

    }
}
