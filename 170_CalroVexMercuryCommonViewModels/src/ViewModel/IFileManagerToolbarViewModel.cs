/*
 * Declares the file manager toolbar contract over ITestService, exposing execution, notification
 * and application services with reset and save sequence commands, all read-only.
 */
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.MercuryCommonNotificationService;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface IFileManagerToolbarViewModel : IViewModel<ITestService>
    {
        IExecutionService ExecutionService { get; }
        ICommand ResetCommand { get; }
        INotificationService NotificationService { get; }

        IApplicationService ApplicationService { get; }

        ICommand SaveSequenceCommand { get; }     
	}
}
