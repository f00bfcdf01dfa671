/*
 * Exposes the notification service as its model and adds no behaviour of its own.
 */
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
    class NotificationViewModel : ViewModel<INotificationService>, INotificationViewModel
    {
        public NotificationViewModel()
        {
        }
    }
}
