/*
 * Contract for a disposable baseline auto-calibration view model over the calibration service,
 * with an application service callers can replace.
 */
using System;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface IBaselineAutoCalViewModel : IViewModel<ICalibrationService>, IDisposable
    {
        IApplicationService ApplicationService { get; set; }

    }
}
