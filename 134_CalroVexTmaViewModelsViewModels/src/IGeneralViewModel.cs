#if (TEST)
#define USE_TEST_PROVIDER
#endif

using System.Collections.Generic;
using System.Windows.Input;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.TmaViewModels.ViewModels
{
    public interface IGeneralViewModel : IViewModel<IMercuryInstrument>
    {
        #region Using partial-class locations (in LooseClasses/ViewModels).
        System.Windows.Input.ICommand CoolerToggleCommand                          { get; }
        System.Windows.Input.ICommand StandbyTemperatureSetCommand                 { get; }
        System.Windows.Input.ICommand PreLoadForceSetCommand                       { get; }
        System.Windows.Input.ICommand FlowrateSetCommand                           { get; }
        System.Windows.Input.ICommand LidCommand                                   { get; }
        System.Windows.Input.ICommand EventCommand                                 { get; }
        System.Windows.Input.ICommand AirCoolCommand                               { get; }
        System.Windows.Input.ICommand SettingsCommand                              { get; }
        System.Windows.Input.ICommand ShutterCommand                               { get; }
        System.Windows.Input.ICommand FillLnpCommand                               { get; }
        System.Windows.Input.ICommand ProbeTypeAction                              { get; }
        System.Windows.Input.ICommand PreLoadForce                                 { get; }
        System.Windows.Input.ICommand ProbeUp                                      { get; }
        System.Windows.Input.ICommand ProbeDown                                    { get; }
        System.Windows.Input.ICommand ToggleFurnace                                { get; }
        System.Windows.Input.ICommand MeasureLength                                { get; }
        System.Windows.Input.ICommand ZeroLength                                   { get; }
        CalroVex.VelroLio.SupportClasses.Validators.IValidatableProperty         StandbyTemperature           { get; set; }
        CalroVex.VelroLio.SupportClasses.Validators.IValidatableVariableProperty PreLoadForceInput            { get; set; }
        CalroVex.VelroLio.SupportClasses.Validators.IValidatableProperty         StandbyHumidity              { get; set; }
        MercurySampleGasInputState   SelectedGas                        { get; set; }
        List<KeyValuePair<MercurySampleGasInputState, string>> GdmList {       get; }
        List<KeyValuePair<ProbeTypeEnum, string>>   ProbeTypeList       { get; }
        string                       GasLabel                           { get; }
        string                       GasFlow                            { get; }
        string                       CoolerState                        { get; }
        string                       CoolerToolTip                      { get; }
        string                       TemperatureReading                 { get; }
        string                       InitialLengthReading               { get; }
        string                       AirCoolStateToolTip                { get; }
        string                       EventToolTip                       { get; }
        bool                         ApplyStandbyWhenIdle               { get; set; }
        bool                         ApplyStandbyWhenIdleRH             { get; set; }

        CalroVex.VelroLio.SupportClasses.Validators.IValidatableVariableProperty  GDMFlowControlInput         { get; }
        string                       ToggleFurnaceText                  { get; }
        string                       ProbeUpToolTip                     { get; }
        string                       ProbeDownToolTip                   { get; }
        string                       ZeroToolTip                        { get; }
        string                       MeasureToolTip                     { get; }
        System.Windows.Input.ICommand StandbyHumiditySetCommand         { get; }
        #endregion

    }
}
