/*
 * Declares the main weight calibration view model over IMercuryInstrument, exposing a read-only
 * BalanceControl from the WinFormControlsFromDiscovery namespace.
 */
using CalroVex.Common.PublicInterfaces.PrismUtility;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal;
 

namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.WeightCal
{
    public interface IWeightCalMainViewModel : IViewModel<IMercuryInstrument>
    {
        BalanceControl BalanceUiControl { get; }
    }
}
