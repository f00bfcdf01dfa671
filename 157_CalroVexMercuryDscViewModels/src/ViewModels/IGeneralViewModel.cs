/*
 * Declares the general instrument panel contract over IMercuryInstrument. It offers ten read-only
 * commands for cooler, standby temperature, flow rate, lid, events, air cooling, settings,
 * shutter, Lnp fill and heater power, plus read-only display strings for temperatures, gas, flows,
 * states and tooltips. StandbyTemperature and SelectedGas are the only settable members, and the
 * gas is chosen from GdmList, whose pairs map each gas input state to its text.
 */
using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.VelroLio.SupportClasses.Validators;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonApplicationService;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public interface IGeneralViewModel : IViewModel<IMercuryInstrument>
    {
        ICommand CoolerToggleCommand { get; }
        ICommand StandbyTemperatureSetCommand { get; }
        ICommand FlowrateSetCommand { get; }
        ICommand LidCommand { get; }
        ICommand EventCommand { get; }
        ICommand AirCoolCommand { get; }
        ICommand SettingsCommand { get; }
        ICommand ShutterCommand { get; }
        ICommand FillLnpCommand { get; }
        ICommand HeatPowerCommand { get; }

        IValidatableProperty StandbyTemperature { get; set; }
        string StandByUnits { get; }
        string FlangeTemperature { get; }
        MercurySampleGasInputState SelectedGas { get; set; }
        List<KeyValuePair<MercurySampleGasInputState, string>> GdmList { get; }
        string GasLabel { get; }
        string GasFlow { get; }
        string BasePurgeFlow { get; }
        string FlowRateUnits { get; }
        string CoolerState { get; }
        string CurrentCooler { get; }

        string TemperatureReading { get; }

        string LidState { get; }
        string AirCoolStateToolTip { get; }
        string CoolerToolTip { get; }
        string EventToolTip { get; }
        string Event2ToolTip { get; }
        /// <summary>
        /// Unlike StandbyTemperature, this validatable input has no setter, so the reference itself
        /// cannot be replaced through this interface.
        /// </summary>
        IValidatableProperty GDMFlowControlInput { get; }
        string ShutterToolTip { get; }
        string Ln2pFillToolTip { get; }
        string CoolerButtonText { get; }
        IApplicationService ApplicationService { get; }
    }
}
