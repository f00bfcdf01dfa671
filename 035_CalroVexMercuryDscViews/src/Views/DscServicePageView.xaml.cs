/*
 * Forwards the service page's UI events to its IDscServicePageViewModel. The button click resets
 * the instrument through the model, visibility changes call the view model's initialize and
 * uninitialize methods, and Loaded and Unloaded call its IDialogAware open and close methods with
 * no parameters. The view model must implement IDialogAware, or the casts throw when the view
 * loads or unloads.
 */
using Prism.Services.Dialogs;
using System.Windows;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryDscViewModels.ViewModels;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDscViews.Views
{
    /// <summary>
    ///     Interaction logic for DscServicePageView.xaml
    /// </summary>
    internal partial class DscServicePageView : View<IDscServicePageViewModel>
    {
        public DscServicePageView()
        {
            InitializeComponent();
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            ViewModel.Model.ResetInstrument();
        }

        private void DscServicePageView_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (IsVisible)
            {
                ViewModel.InitializeOnVisible();
            }
            else
            {
                ViewModel.UnInitializeOnNonVisible();
            }
        }
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            ((IDialogAware)ViewModel).OnDialogOpened(null);
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            ((IDialogAware)ViewModel).OnDialogClosed();
        }
    }
}
