/*
 * Declares a view selection contract over IMercuryInstrument with general, autosampler and
 * segments commands, the execution service, and a read-only SelectedView string.
 */
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonViewModels.ViewModel
{
	public interface ISelectionViewModel : IViewModel<IMercuryInstrument>
    {
        ICommand GeneralCommand { get; }

        ICommand AutoSamplerCommand { get; }

        ICommand SegmentsCommand { get; }

        IExecutionService ExecutionService { get; }

        string SelectedView { get; }
	}
}
