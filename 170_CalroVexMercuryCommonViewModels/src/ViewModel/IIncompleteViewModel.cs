/*
 * Extends the base test list with the instrument service and a reset command, both read-only.
 */
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface IIncompleteViewModel : IBaseTestViewModel
	{
        IMercuryInstrument InstrumentService { get; }
        ICommand ResetCommand { get; }
	}
}
