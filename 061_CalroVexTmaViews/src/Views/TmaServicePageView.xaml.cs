/*
 * Code-behind for the TMA service page. When it loads, it asks its view model to refresh whether
 * TMA REST API verification is available.
 */
using System.Windows;
using CalroVex.Common.PrismUtility;
using CalroVex.TmaViewModels.ViewModels;

namespace CalroVex.TmaViews.Views
{
    /// <summary>
    /// Interaction logic for TmaServicePageView.xaml
    /// </summary>
    internal partial class TmaServicePageView : View<ITmaServicePageViewModel>
    {
        public TmaServicePageView()
        {
            InitializeComponent();
        }

        private void TmaServicePageView_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The refresh runs only when the DataContext really implements
            // ITmaServicePageViewModel; any other DataContext is ignored.
            if (DataContext is ITmaServicePageViewModel vm)
            {
                vm.RefreshTmaRestApiVerificationAvailability();
            }
        }

        private void AddAction(object sender, RoutedEventArgs e)
        {
        }
    }
}
