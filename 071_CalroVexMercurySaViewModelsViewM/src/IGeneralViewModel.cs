/*
 * Declares the general view model over IMercuryInstrument. It holds validatable standby humidity,
 * temperature and gas 4 inputs, each with its own set command, and furnace up, down and state. It
 * also has a flowrate set command, event and settings commands, and high and low fluid visibility
 * flags.
 */
using System.Windows.Input;


using CalroVex.Common.PublicInterfaces.PrismUtility;

using CalroVex.Thermal.Mercury.InstrumentSupport;


using CalroVex.VelroLio.SupportClasses.Validators;

namespace CalroVex.MercurySaViewModels.ViewModels
{
    public interface IGeneralViewModel : IViewModel<IMercuryInstrument>
    {
        ICommand SettingsCommand { get; }
        ICommand FurnaceCommand { get; }
        ICommand EventCommand { get; }

        IValidatableProperty StandbyHumidity { get; set; }

        IValidatableProperty StandbyTemperature { get; set; }

        IValidatableProperty StandbyGas4 { get; set; }

        ICommand StandbyTemperatureSetCommand { get; }

        ICommand StandbyHumiditySetCommand { get; }

        ICommand StandbyGas4SetCommand { get; }

        ICommand FurnaceUpCommand { get; }

        ICommand FurnaceDownCommand { get; }

        ICommand FlowrateSetCommand { get; }

        /// <summary>
        /// Unlike the standby inputs, GDMFlowControlInput has no setter, so callers can change only
        /// its value, not the instance.
        /// </summary>
        IValidatableVariableProperty GDMFlowControlInput { get; }

        string FurnaceState { get; }

        string EventToolTip { get; }

        bool HighFluidVisibility { get; }

        bool LowFluidVisibility { get; }
    }
}
