/*
 * Declares the tare view model as a tray configuration view model exposing the SA instrument, a
 * read-only progress tray control, a VisibleChanged hook and settable commands to clear all tares
 * and start taring.
 */
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.InstrumentMercurySa;
using CalroVex.InstrumentMercuryTypesSa;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonViewModels.ViewModel;
using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.Thermal.Mercury.InstrumentSupport;

using System.Windows.Input;


namespace CalroVex.MercurySaViewModels.ViewModels
{

    public interface ISaTareViewModel : ITrayConfigViewModel
    {
        SAInstrument SaInstrument { get; }
        ProgressTrayControl TrayProgressControl { get; }

        void VisibleChanged(bool visible);

        ICommand ClearAllTareCommand { get; set; }

        ICommand StartTaringCommand { get; set; }
    }
}
