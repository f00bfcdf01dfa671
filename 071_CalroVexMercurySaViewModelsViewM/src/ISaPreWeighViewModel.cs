/*
 * Declares the pre-weigh view model as a tray configuration view model that also exposes the SA
 * instrument, a settable progress tray control and a VisibleChanged hook taking the new
 * visibility.
 */
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercurySa;
using CalroVex.InstrumentMercuryTypesSa;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.Thermal.Mercury.InstrumentSupport;
 


namespace CalroVex.MercurySaViewModels.ViewModels
{
    public interface ISaPreWeighViewModel : ITrayConfigViewModel
    {
        SAInstrument SaInstrument { get; }
        ProgressTrayControl TrayProgressControl { get; set; }

        void VisibleChanged(bool visible);
    }
}
