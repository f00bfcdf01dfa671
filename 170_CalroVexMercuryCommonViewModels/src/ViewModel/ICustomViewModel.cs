/*
 * Minimal contract over ITestService that exposes a single EditCommand.
 */
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface ICustomViewModel : IViewModel<ITestService>
	{
        ICommand EditCommand { get; }
	}
}
