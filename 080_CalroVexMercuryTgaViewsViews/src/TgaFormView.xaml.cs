/*
 * Drives a form view over an IFormViewModel: it rebinds when visibility changes, refreshes the
 * current item's validation flags on first load, and notifies the model of the current item when
 * the selection changes.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.MercuryCommonViewModels.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.MercuryTgaViews.Views
{
    /// <summary>
    /// Interaction logic for TgaFormView.xaml
    /// </summary>
    internal partial class TgaFormView : View<IFormViewModel>
    {
        private bool _seenOnce = false;

        public TgaFormView()
        {
            InitializeComponent();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Setting DataContext to null and then back to the same object makes every binding in
            // the view re-evaluate.
            var o = DataContext;
            DataContext = null;
            DataContext = o;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the view re-enters the tree, so this flag limits the
            // validation refresh to the first load.
            if (!_seenOnce)
            {
                _seenOnce = true;
                if (ViewModel.Model.Current != null)
                {
                    ViewModel.Model.Current.RefreshValidationFlags();
                }
            }
        }

        private void Selector_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ViewModel != null)
                ViewModel.Model.NotifyCurrent();
        }

    }
}
