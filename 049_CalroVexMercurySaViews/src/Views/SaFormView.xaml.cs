using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViews.Controls;
using CalroVex.MercuryCommonViews.Utility;
using CalroVex.MercurySATestService;

namespace CalroVex.MercurySaViews.Views
{
    /// <summary>
    /// Interaction logic for SaFormView.xaml
    /// </summary>
    internal partial class SaFormView : View<IFormViewModel>
    {
        /// <summary>
        /// This makes the first-load validation refresh run only once, even though Loaded fires
        /// again each time the view is re-attached.
        /// </summary>
        private bool _seenOnce;

        public SaFormView()
        {
            InitializeComponent();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // update bindings
            var dc = DataContext;
            // Clearing DataContext and then restoring it makes every binding re-evaluate when the
            // visibility flips.
            DataContext = null;
            DataContext = dc;
        }

        /// <summary>
        /// Handles the Loaded event of the SaFormView control.
        /// This is a messy way to get the validation flags corrected for the first selected test
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (_seenOnce)
            {
                return;
            }

            _seenOnce = true;

            if (this.ViewModel.Model.Current != null)
            {
                // The first selected test can show stale validation flags until they are
                // refreshed, so they are recomputed here; if no test is current, nothing happens.
                this.ViewModel.Model.Current.RefreshValidationFlags();
            }
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // update bindings
            if (this.ViewModel != null)
            {
                // ViewModel can be null before it is attached, so the notification is skipped in
                // that case.
                this.ViewModel.Model.NotifyCurrent();
            }
        }

        /// <summary>
        /// Checking the drying-stabilization box resets the pretest values. The procedure is cast
        /// to ISaProcedure, so it must implement that interface.
        /// </summary>
        private void EnableDryingStabilizationCB_Checked(object sender, RoutedEventArgs e)
        {
            if ((this.ViewModel != null) && (this.ViewModel.Model.Current != null))
            {
                (this.ViewModel.Model.Current.Procedure as ISaProcedure).ResetPretestValues();
            }
        }
    }
}
