/*
 * Contract for a disposable heat flow auto-calibration view model; HeatFlowAutoCalViewModel
 * implements it and raises a change notification when this is set.
 */
using System;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations
{
    public interface IHeatFlowAutoCalViewModel : IViewModel<ICalibrationService>, IDisposable
    {
        IApplicationService ApplicationService { get; set; }
    }
}
