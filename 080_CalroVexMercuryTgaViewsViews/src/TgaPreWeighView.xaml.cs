using System.Windows;

using CalroVex.Common.PrismUtility;
using CalroVex.MercuryTgaViewModels.ViewModels;
using System.Windows.Forms.Integration;

namespace CalroVex.MercuryTgaViews.Views
{
    /// <summary>
    /// Interaction logic for TgaPreWeighView.xaml
    /// </summary>
    internal partial class TgaPreWeighView : View<ITgaPreWeighViewModel>
    {
        public TgaPreWeighView()
        {
            InitializeComponent();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Tells the view model whether the view is now visible, including when an ancestor
            // hides it.
            ViewModel.VisibleChanged((bool)e.NewValue);
        }

        private bool _loadedOnce = false;
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once, for example when the view re-enters the tree; the
            // guard keeps the tray control hosted only once.
            if (!_loadedOnce)
            {
                // The tray progress control is a Windows Forms control, so it needs a
                // WindowsFormsHost to sit in the WPF panel.
                var host = new WindowsFormsHost();
                host.Child = ViewModel.TrayProgressControl;
                PreWeighPanel.Children.Add(host);
                _loadedOnce = true;
            }
        }
    }
}
