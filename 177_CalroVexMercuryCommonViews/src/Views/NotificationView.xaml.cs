/*
 * Code-behind for the notification view, holding no logic beyond the constructor's
 * InitializeComponent call that loads its XAML content.
 */
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonViewModels.ViewModel;

namespace CalroVex.MercuryCommonViews.Views
{
    /// <summary>
    /// Interaction logic for NotificationView.xaml
    /// </summary>
    internal partial class NotificationView
    {
        public NotificationView()
        {
            this.InitializeComponent();
        }


    }
}
