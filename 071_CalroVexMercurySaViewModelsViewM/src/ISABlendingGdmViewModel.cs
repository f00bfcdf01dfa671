/*
 * Declares a view model over IMercuryInstrument exposing read-only gas 3 and gas 4 text.
 */
using CalroVex.Common.PublicInterfaces.PrismUtility;

using CalroVex.Thermal.Mercury.InstrumentSupport;

 
namespace CalroVex.MercurySaViewModels.ViewModels
{
    public interface ISABlendingGdmViewModel : IViewModel<IMercuryInstrument>
    {
        string Gas3Text { get; }

        string Gas4Text { get; }
    }
}
