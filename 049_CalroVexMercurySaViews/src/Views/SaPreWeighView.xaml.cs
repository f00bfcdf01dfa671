using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CalroVex.MercurySaViewModels.ViewModels;
using System.Windows.Forms.Integration;

namespace CalroVex.MercurySaViews.Views
{
    /// <summary>
    /// Interaction logic for SaPreWeighView.xaml
    /// </summary>
    internal partial class SaPreWeighView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaPreWeighView"/> class.
        /// </summary>
        public SaPreWeighView()
        {
            InitializeComponent();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Passes the effective visibility, so a view hidden by an ancestor is reported as hidden.
            ViewModel.VisibleChanged(this.IsVisible);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Hosts the view model's tray progress control in a new WindowsFormsHost each time the
            // view loads.
            System.Windows.Forms.Integration.WindowsFormsHost host = new WindowsFormsHost()
            {
                Child = ViewModel.TrayProgressControl
            };

            if (PreWeighPanel.Children.Count == 0)
            {
                PreWeighPanel.Children.Add(host);
            }
            else
            {
                // Any earlier host is cleared before the new one is added, so reloading never
                // leaves two hosts in the panel.
                WindowsFormsHost[] oldHosts = PreWeighPanel.Children.OfType<WindowsFormsHost>().ToArray();
                PreWeighPanel.Children.Clear();
                foreach (WindowsFormsHost oldHost in oldHosts)
                {
                    oldHost.Child = null;
                    oldHost.Dispose();
                }
                this.PreWeighPanel.Children.Add(host);
            }
        }

    }
}
