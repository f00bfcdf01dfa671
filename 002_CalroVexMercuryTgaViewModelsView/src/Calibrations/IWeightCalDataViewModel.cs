/*
 * Specifies a view model for weight calibration data bound to the Mercury instrument, adding only
 * a read-only application service to its base contract.
 */
using CalroVex.Common.VelroLio;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations
{
    public interface IWeightCalDataViewModel : IViewModel<IMercuryInstrument>
    {
        IApplicationService ApplicationService { get; }
    }
}
