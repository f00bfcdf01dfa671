/*
 * Contract for a disposable weight auto-calibration view model over the calibration service,
 * exposing an application service that callers can replace after construction.
 */
using System;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface IWeightAutoCalViewModel : IViewModel<ICalibrationService>, IDisposable
    {
        IApplicationService ApplicationService { get; set; }
    }
}
