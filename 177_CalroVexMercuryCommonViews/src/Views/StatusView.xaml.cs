using System.Windows;
using System.Windows.Forms.Integration;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    public partial class StatusView:View<IStatusViewModel>
    {
        private WindowsFormsHost host;

        public StatusView()
        {
            this.InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The WinForms progress control needs a WindowsFormsHost to sit in the WPF grid; the
            // host is added once and kept across later Loaded events.
            if (this.host != null)
            {
                return;
            }

            this.host = new WindowsFormsHost();
            this.host.Child = this.ViewModel.Progress;
            ProgressGrid.Children.Add(this.host);

        }
    }
}
