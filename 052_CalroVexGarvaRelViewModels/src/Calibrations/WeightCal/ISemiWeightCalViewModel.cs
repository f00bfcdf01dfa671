/*
 * Describes a weight calibration view model with start, stop, calibrate-low and calibrate-high
 * commands, validatable low and high weights, and a read-only furnace-open flag.
 */
using System.ComponentModel;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.GarvaRel.ViewModels.Calibrations.WeightCal
{

    public interface ISemiWeightCalViewModel : IViewModel<IMercuryInstrument>, INotifyPropertyChanged
    {
        ICommand StartCommand { get; }
        ICommand StopCommand { get; }
        ICommand CalibrateLowCommand { get; }
        ICommand CalibrateHighCommand { get; }
        IValidatableProperty SemiLowWeight { get; set; }
        IValidatableProperty SemiHighWeight { get; set; }
        bool IsFurnaceOpen { get; }
        /// <summary>
        /// This property has only a getter, so only the implementation moves the calibration
        /// between states.
        /// </summary>
        WeightCalibrationState WeightCalibrationState { get; }
    }
}
