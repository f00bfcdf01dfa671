using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	/// <summary>
	/// View model of the empty view: the test service as its model and nothing else.
	/// </summary>
	public interface IEmptyViewModel : IViewModel<ITestService>
	{
	}
}
