/*
 * Declares a weight calibration data view model over IMercuryInstrument that also exposes the
 * application service.
 */
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.CalData
{
    public interface IWeightCalDataViewModel : IViewModel<IMercuryInstrument>
    {
        IApplicationService ApplicationService { get; }
    }
}
