using System.Windows;
using System.Windows.Controls;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViews.Utility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    ///     Interaction logic for DscFormView.xaml
    /// </summary>
    internal partial class DscFormView : View<IFormViewModel>
    {
        private bool _seenOnce;

        /// <summary>
        /// Test form page: revalidates the current test the first time it is shown and tells the
        /// view model about edits.
        /// </summary>
        public DscFormView()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Resetting the DataContext to null and back forces every binding to re-evaluate against
        /// the model's current state.
        /// </summary>
        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            //if one test in the running table it is removed, then it can't be updated on the ViewModel
            //to solve that, I clean the DataContext when the view get's visible, and set the saved one again
            object oldDataContext = DataContext;
            DataContext = null;
            DataContext = oldDataContext;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded fires each time the view re-enters the tree, so the guard limits validation
            // to the first load.
            if (_seenOnce)
            {
                return;
            }

            _seenOnce = true;
            if (ViewModel.Model.Current != null)
            {
                ViewModel.Model.Current.ValidateTest();
            }
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.Model.NotifyCurrent();
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.Model.NotifyCurrent();
            }
        }
    }
}
