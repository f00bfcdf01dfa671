using System;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonCalibrationService;

namespace CalroVex.MercurySdtViewModels.ViewModels.Calibrations.AutoCalibrations
{
    /// <summary>
    /// Contract for the heat capacity auto-calibration page, implemented by HeatCpAutoCalViewModel.
    /// </summary>
    public interface IHeatCpAutoCalViewModel : IViewModel<ICalibrationService>, IDisposable
    {
    }
}
