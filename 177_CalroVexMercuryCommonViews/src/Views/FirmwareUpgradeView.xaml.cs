/*
 * Code-behind for the firmware upgrade view: once loaded, it makes its hosting window an owned
 * window of the application's main window, using the handle the view model's application service
 * supplies.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using CalroVex.Common.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;



namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Interaction logic for FirmwareUpgradeView.xaml
    /// </summary>
    public partial class FirmwareUpgradeView :  View<IFirmwareUpgradeViewModel>
    {
        public FirmwareUpgradeView()
        {
            InitializeComponent();

        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var window = Parent as Window;
            // A Window parent exists only when this view is a window's direct content; in any
            // other host nothing changes.
            if (window == null)
                return;
            var owner = new WindowInteropHelper(window);
            owner.Owner = ViewModel.ApplicationService.AppMainWindowHandle;
        }
    }

    
}
