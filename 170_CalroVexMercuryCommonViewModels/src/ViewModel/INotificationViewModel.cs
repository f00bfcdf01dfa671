using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	/// <summary>
	/// View model of the notification view: the notification service as its model.
	/// </summary>
	public interface INotificationViewModel : IViewModel<INotificationService>
	{
	}
}
