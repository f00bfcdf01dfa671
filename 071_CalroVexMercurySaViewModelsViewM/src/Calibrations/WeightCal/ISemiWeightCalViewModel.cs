using System.Windows.Input;

using CalroVex.Common.PublicInterfaces.PrismUtility;


using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercurySaViewModels.ViewModels.Calibrations.WeightCal
{
    /// <summary>
    /// The SemiWeightCalViewModel Interface
    /// </summary>
    public interface ISemiWeightCalViewModel : IViewModel<IMercuryInstrument>
    {

        /// <summary>
        /// Gets the start command.
        /// </summary>
        ICommand StartCommand { get; }

        /// <summary>
        /// Gets the stop command.
        /// </summary>
        ICommand StopCommand { get; }

        /// <summary>
        /// Gets the calibrate low command.
        /// </summary>
        ICommand CalibrateLowCommand { get; }

        /// <summary>
        /// Gets the calibrate high command.
        /// </summary>
        ICommand CalibrateHighCommand { get; }

        /// <summary>
        /// Reference weights for the two calibration points; CalibrateLowCommand and
        /// CalibrateHighCommand use the matching value.
        /// </summary>
        IValidatableProperty SemiLowWeight { get; set; }

        IValidatableProperty SemiHighWeight { get; set; }
    }
}
