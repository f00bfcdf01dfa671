/*
 * Declares the manufacturing page contract over IMercuryInstrument: a read-only apply command
 * beside a settable DSCInstrumentSettings object.
 */
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public interface IDscMfgPageViewModel : IViewModel<IMercuryInstrument>
    {
        ICommand ApplyCommand { get; }
        DSCInstrumentSettings Settings { get; set; }
    }
}
