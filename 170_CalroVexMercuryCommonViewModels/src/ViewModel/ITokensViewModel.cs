/*
 * Exposes a read-only list of token strings and an InsertCommand over ITestService.
 */
using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface ITokensViewModel : IViewModel<ITestService>
	{
        List<string> Tokens { get; }
        ICommand InsertCommand { get; }
	}
}
