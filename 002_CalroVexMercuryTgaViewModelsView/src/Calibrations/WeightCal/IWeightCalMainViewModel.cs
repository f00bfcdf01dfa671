/*
 * Declares the main weight calibration view model. Its one addition to the base contract is a
 * read-only balance control, a type from the WinForms controls namespace, exposed to the view.
 */
using System.Diagnostics.Tracing;
using RequestCenter;
using CalroVex.Common.VelroLio;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using Prism.Commands;
using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal
{
    public interface IWeightCalMainViewModel : IViewModel<IMercuryInstrument>
    {
        BalanceControl BalanceUiControl { get; }
    }
}
