/*
 * Gathers the members weight calibration view models share on the Mercury instrument: start and
 * stop commands, localized status and step text, and an assignable application service.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryTgaViewModels.ViewModels.Calibrations.WeightCal
{
    public interface IBaseWeightCalModel : IViewModel<IMercuryInstrument>
    {
        IApplicationService ApplicationService { get; set; }

        /// <summary>
        /// Get-only, so the view reads these strings and cannot write them back.
        /// </summary>
        String LocalizedStatus { get; }

        String LocalizedStep { get; }

        ICommand StopCommand { get; }

        ICommand StartCommand { get; }
    }
}
