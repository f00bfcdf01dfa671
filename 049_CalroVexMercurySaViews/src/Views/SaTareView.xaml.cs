using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using CalroVex.MercurySaViewModels.ViewModels;

namespace CalroVex.MercurySaViews.Views
{
    /// <summary>
    /// Interaction logic for SaTareView.xaml
    /// </summary>
    internal partial class SaTareView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaTareView"/> class.
        /// </summary>
        public SaTareView()
        {
            InitializeComponent();
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Passes e.NewValue, which also accounts for ancestors. If an ancestor hides the
            // view, this reports false.
            ViewModel.VisibleChanged((bool)e.NewValue);
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // Hosts the view model's Windows Forms tray progress control in a fresh
            // WindowsFormsHost on every load.
            System.Windows.Forms.Integration.WindowsFormsHost host = new WindowsFormsHost()
            {
                Child = ViewModel.TrayProgressControl
            };

            if (TrayPanel.Children.Count == 0)
            {
                TrayPanel.Children.Add(host);
            }
            else
            {
                // When the view is loaded again, the old host is removed first so the panel holds
                // exactly one host.
                WindowsFormsHost[] oldHosts = TrayPanel.Children.OfType<WindowsFormsHost>().ToArray();
                TrayPanel.Children.Clear();
                foreach (WindowsFormsHost oldHost in oldHosts)
                {
                    oldHost.Child = null;
                    oldHost.Dispose();
                }
                this.TrayPanel.Children.Add(host);
            }
        }
    }
}
