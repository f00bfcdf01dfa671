using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using CalroVex.Common.PrismUtility;
using CalroVex.MercuryTgaViewModels.ViewModels;

namespace CalroVex.MercuryTgaViews.Views
{
    /// <summary>
    /// Interaction logic for TgaTareView.xaml
    /// </summary>
    internal partial class TgaTareView : View<ITGATareViewModel>
    {
        public TgaTareView()
        {
            InitializeComponent();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Forwards the visibility state, taken from e.NewValue so an ancestor that hides the
            // view counts, to the view model.
            ViewModel.VisibleChanged((bool)e.NewValue);
        }

        private bool _loadedOnce = false;
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Guards against a repeated Loaded event adding a second host for the same tray
            // control.
            if (!_loadedOnce)
            {
                var host = new WindowsFormsHost();
                // The tray progress control comes from the view model and is wrapped in a Windows
                // Forms host.
                host.Child = ViewModel.TrayProgressControl;
                TrayPanel.Children.Add(host);
                _loadedOnce = true;
            }
        }

    }
}
