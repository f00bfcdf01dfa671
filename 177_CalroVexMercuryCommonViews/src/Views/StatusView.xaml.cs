using System.Windows;
using System.Windows.Forms.Integration;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    public partial class StatusView:View<IStatusViewModel>
    {
        public StatusView()
        {
            this.InitializeComponent();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            // The WinForms progress control needs a WindowsFormsHost to sit in the WPF grid; a new
            // host is added on each Loaded event.
            var host = new WindowsFormsHost();
            host.Child = this.ViewModel.Progress;
            ProgressGrid.Children.Add(host);

        }
    }
}
