/*
 * Base contract for test list view models over ITestService, extended by the design, incomplete
 * and queued test list contracts.
 */
using System.Windows.Data;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface IBaseTestViewModel : IViewModel<ITestService>
	{
        CollectionViewSource Tests { get; set; }
        int ItemCount { get; }
        ICommand LostFocus { get; }
	}
}
