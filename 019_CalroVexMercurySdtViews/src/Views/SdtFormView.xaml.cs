using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercurySdtViews.Views
{
    /// <summary>
    /// Interaction logic for SdtFormView.xaml
    /// </summary>
    internal partial class SdtFormView : View<IFormViewModel>
    {
        /// <summary>
        /// Set on the first Loaded so validation flags are refreshed only once, not each time the
        /// form is reloaded into view.
        /// </summary>
        private bool _seenOnce;
        public SdtFormView()
        {
            InitializeComponent();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Clearing and restoring DataContext forces every binding to re-evaluate against the
            // same model when visibility changes.
            var dc = DataContext;
            DataContext = null;
            DataContext = dc;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_seenOnce)
            {
                return;
            }
            _seenOnce = true;

            // Current may be null before a method is loaded, so the refresh is skipped then.
            ViewModel.Model.Current?.RefreshValidationFlags();
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            // Pushes edits made in the form to listeners of the current item once focus leaves.
            ViewModel.Model.NotifyCurrent();
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // We may not have a model set up yet.
            // ViewModel.Model also may have a null Current property (for the same reason).
            ViewModel?.Model.NotifyCurrent();
        }
    }
}
