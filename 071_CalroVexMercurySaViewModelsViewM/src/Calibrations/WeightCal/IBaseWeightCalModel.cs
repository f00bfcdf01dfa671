using System;
using System.Windows.Input;

using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.WeightCal
{
    /// <summary>
    /// Declares members shared by weight calibration view models over IMercuryInstrument: the
    /// application service, localized status and step text, and start and stop commands, which
    /// callers can only read.
    /// </summary>
    public interface IBaseWeightCalModel : IViewModel<IMercuryInstrument>
    {
        IApplicationService ApplicationService { get; set; }

        /// <summary>
        /// The manual weight cal text
        /// </summary>
        String LocalizedStatus { get; }

        String LocalizedStep { get; }

        ICommand StopCommand { get; }

        ICommand StartCommand { get; }
    }
}
