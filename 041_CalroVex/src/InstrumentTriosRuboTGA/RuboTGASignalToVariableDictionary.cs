/*
 * Registers, with the ISignalsService, which variable GUID each numbered Rubo instrument signal
 * feeds, together with an optional unit string. Three public methods cover different signal sets:
 * each resolves the service through ServiceLocator and the variables handler through MainApp.App,
 * returns without registering anything if either is missing, then runs the shared private routine
 * and adds its own extra signals. The shared routine maps signal IDs 1 to 55 except 25, 26 and 30.
 * The variant methods add only those three IDs or IDs above 55, so no ID is registered twice in
 * one call.
 */
using System;
using CommonServiceLocator;
using CalroVex.CommonComponents.Variables;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.ThermalCommon;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosRuboTGA
{
    /// <summary>
    /// Class definition that holds the signal IDs and variable GUIDs and adds them to the list
    /// </summary>
    public static class RuboTGASignalToVariableDictionary
    {
        /// <summary>
        /// This method populates the signal to variable dictionary
        /// </summary>
        /// <param name="signalsService">Variable which will be populated</param>
        /// <param name="instrumentType">Instrument Type</param>
        /// <param name="handler">IVariablesHandler</param>
        private static void PopulateCommonSignalToVariableDictionary(ISignalsService signalsService, MercuryInstrumentTypes instrumentType, IVariablesHandler handler)
        {
            // Registration order does not follow ID order (10 and 14 come before 8 and 12, for
            // example). Every call passes the same instrument type and handler; a unit string is
            // given only for some signals.
            signalsService.Add(instrumentType, 1, handler, VariableConstants.ExperimentTimeSeconds);
            // Registered with a milligram unit, the same as the weight signal 55.
            signalsService.Add(instrumentType, 2, handler, VariableConstants.StandardDeviationOfCurrentSignal, "mg");
            signalsService.Add(instrumentType, 3, handler, VariableConstants.CMeasureT1);
            signalsService.Add(instrumentType, 4, handler, VariableConstants.CMeasureT2);
            signalsService.Add(instrumentType, 5, handler, VariableConstants.CurrentTEC1);
            signalsService.Add(instrumentType, 6, handler, VariableConstants.CurrentTEC2);
            signalsService.Add(instrumentType, 7, handler, VariableConstants.WeightSignalRAW);
            signalsService.Add(instrumentType, 10, handler, VariableConstants.CurrentCPS);
            signalsService.Add(instrumentType, 14, handler, VariableConstants.CurieCoilCurrent);
            signalsService.Add(instrumentType, 18, handler, VariableConstants.Temperature);
            signalsService.Add(instrumentType, 8, handler, VariableConstants.BalanceHeaterPwerOut);
            signalsService.Add(instrumentType, 12, handler, VariableConstants.PWMPowerOutletToCurieCoil);
            signalsService.Add(instrumentType, 36, handler, VariableConstants.HeaterSetpointFCM);
            signalsService.Add(instrumentType, 37, handler, VariableConstants.ReadValueHeaterPowerOutFCM);
            signalsService.Add(instrumentType, 9, handler, VariableConstants.VoltageCPS);
            signalsService.Add(instrumentType, 13, handler, VariableConstants.CurieCoilVoltage);
            signalsService.Add(instrumentType, 39, handler, VariableConstants.ReadValueHeaterVoltageOutFCM);
            signalsService.Add(instrumentType, 11, handler, VariableConstants.BalancesThermostatTemperature);
            // Signal 15 is still registered, bound to the NotUsedDoNotDisplay variable, so the ID
            // has a mapping like its neighbours.
            signalsService.Add(instrumentType, 15, handler, VariableConstants.NotUsedDoNotDisplay);
            signalsService.Add(instrumentType, 19, handler, VariableConstants.TemperatureRawSignal);
            signalsService.Add(instrumentType, 20, handler, VariableConstants.RedundancyTemperatureSampleRaw);
            signalsService.Add(instrumentType, 21, handler, VariableConstants.TemperatureFlangeTop);
            signalsService.Add(instrumentType, 22, handler, VariableConstants.TemperatureCoolingSystem);
            signalsService.Add(instrumentType, 50, handler, VariableConstants.StdDevOfTemperatureSample);
            signalsService.Add(instrumentType, 51, handler, VariableConstants.StdDevOfSetpointTemperatureSample);
            signalsService.Add(instrumentType, 23, handler, VariableConstants.MFC1Flow);
            signalsService.Add(instrumentType, 24, handler, VariableConstants.MFC2Flow);
            // Signals 27 to 29 and 31 carry a bar unit, as do the pressure standard deviations 52
            // and 53 below.
            signalsService.Add(instrumentType, 27, handler, VariableConstants.PressureInlet1, "bar");
            signalsService.Add(instrumentType, 28, handler, VariableConstants.PressureInlet2, "bar");
            signalsService.Add(instrumentType, 29, handler, VariableConstants.PressureInertgasInlet, "bar");
            signalsService.Add(instrumentType, 31, handler, ThermalVariableConstants.Pressure, "bar");
            signalsService.Add(instrumentType, 52, handler, VariableConstants.StdDevOfPressure, "bar");
            signalsService.Add(instrumentType, 53, handler, VariableConstants.StdDevOfSetpointPressure, "bar");
            signalsService.Add(instrumentType, 32, handler, VariableConstants.MFC1PowerOut);
            signalsService.Add(instrumentType, 33, handler, VariableConstants.MFC2PowerOut);
            signalsService.Add(instrumentType, 34, handler, VariableConstants.MFC3PowerOut);
            signalsService.Add(instrumentType, 35, handler, VariableConstants.MFC4PowerOut);
            signalsService.Add(instrumentType, 38, handler, VariableConstants.ReadValueHeaterCurrentOutFCM);
            signalsService.Add(instrumentType, 40, handler, VariableConstants.ValveStateV1);
            signalsService.Add(instrumentType, 41, handler, VariableConstants.ValveStateV2);
            signalsService.Add(instrumentType, 42, handler, VariableConstants.ValveStateV3);
            signalsService.Add(instrumentType, 43, handler, VariableConstants.ValveStateV4);
            signalsService.Add(instrumentType, 44, handler, VariableConstants.ValveStateV5);
            signalsService.Add(instrumentType, 45, handler, VariableConstants.ValveStateV6);
            signalsService.Add(instrumentType, 46, handler, VariableConstants.ValveStateV7);
            signalsService.Add(instrumentType, 47, handler, VariableConstants.ValveStateV8);
            signalsService.Add(instrumentType, 48, handler, VariableConstants.ValveStateV9);
            signalsService.Add(instrumentType, 49, handler, VariableConstants.ValveStateV10);
            signalsService.Add(instrumentType, 16, handler, VariableConstants.SetpointPositionNanoctrl);
            signalsService.Add(instrumentType, 17, handler, VariableConstants.SignalPositionNanoctrl);
            signalsService.Add(instrumentType, 54, handler, VariableConstants.TareWeight);
            // Weight comes from signal 55 in milligrams; the results matrix calculator also treats
            // this variable as fundamental.
            signalsService.Add(instrumentType, 55, handler, ThermalVariableConstants.Weight, "mg");
        }

        /// <summary>
        /// This method populates the signal to variable dictionary
        /// </summary>
        public static void PopulateSignalToVariableDictionary75()
        {
            // A null service ends the method before any signal is registered.
            ISignalsService signalsService = ServiceLocator.Current.GetInstance<ISignalsService>();

            if (signalsService == null)
            {
                return;
            }

            // If MainApp.App does not implement IVariablesApp there is no handler, so this also
            // returns quietly and registers nothing.
            IVariablesApp variablesApp = MainApp.App as IVariablesApp;

            if (variablesApp == null)
            {
                return;
            }

            IVariablesHandler handler = variablesApp.VariablesHandler;

            MercuryInstrumentTypes instrumentType = MercuryInstrumentTypes.Rubo;

            // Runs the common mappings first; this variant then adds only signal 30, and it is the
            // only variant that passes a display name as an extra argument. It leaves signals 25
            // and 26 unregistered, even though the matrix calculator lists MFC3Flow and MFC4Flow
            // among its standard variables.
            PopulateCommonSignalToVariableDictionary(signalsService, instrumentType, handler);

            // Signals specific to this version
            signalsService.Add(instrumentType, 30, handler, VariableConstants.PressureInletMFC1, "bar", "Pressure Inlet MFC1");
        }

        /// <summary>
        /// This method populates the signal to variable dictionary for TCU version 7.5.0
        /// </summary>
        public static void PopulateSignalToVariableDictionary750()
        {
            // Same guard as the other entry points: a missing service means nothing is registered.
            ISignalsService signalsService = ServiceLocator.Current.GetInstance<ISignalsService>();

            if (signalsService == null)
            {
                return;
            }

            // A missing IVariablesApp likewise stops the method before any registration.
            IVariablesApp variablesApp = MainApp.App as IVariablesApp;

            if (variablesApp == null)
            {
                return;
            }

            IVariablesHandler handler = variablesApp.VariablesHandler;

            MercuryInstrumentTypes instrumentType = MercuryInstrumentTypes.Rubo;

            // After the common mappings this variant fills all three gaps left by the shared
            // routine: 30 without a display name, and 25 and 26 below.
            PopulateCommonSignalToVariableDictionary(signalsService, instrumentType, handler);

            // Signals specific to this version
            signalsService.Add(instrumentType, 30, handler, VariableConstants.PressureInletMFC1, "bar");
            // Signals 25 and 26 feed the third and fourth mass-flow variables.
            signalsService.Add(instrumentType, 25, handler, VariableConstants.MFC3Flow);
            signalsService.Add(instrumentType, 26, handler, VariableConstants.MFC4Flow);
        }

        /// <summary>
        /// This method populates the signal to variable dictionary for TCU version 7.5.0.0
        /// </summary>
        public static void PopulateSignalToVariableDictionary7500()
        {
            // The same guard opens this method; it returns early on a null service.
            ISignalsService signalsService = ServiceLocator.Current.GetInstance<ISignalsService>();

            if (signalsService == null)
            {
                return;
            }

            // Returns early without an IVariablesApp, so none of the signals below are added.
            IVariablesApp variablesApp = MainApp.App as IVariablesApp;

            if (variablesApp == null)
            {
                return;
            }

            IVariablesHandler handler = variablesApp.VariablesHandler;

            MercuryInstrumentTypes instrumentType = MercuryInstrumentTypes.Rubo;

            // This variant registers everything the 750 variant does, then adds signals 56 to 68.
            PopulateCommonSignalToVariableDictionary(signalsService, instrumentType, handler);

            // Signals specific to this version
            signalsService.Add(instrumentType, 30, handler, VariableConstants.PressureInletMFC1, "bar");
            // Signals 25 and 26 are added here exactly as in
            // PopulateSignalToVariableDictionary750.
            signalsService.Add(instrumentType, 25, handler, VariableConstants.MFC3Flow);
            signalsService.Add(instrumentType, 26, handler, VariableConstants.MFC4Flow);
            // Signals 56 to 58 carry the water-vapour flow setpoint, flow and concentration that
            // the matrix calculator lists as standard variables.
            signalsService.Add(instrumentType, 56, handler, VariableConstants.IdH2OFlowSetpoint);
            signalsService.Add(instrumentType, 57, handler, VariableConstants.IdH2OFlow);
            signalsService.Add(instrumentType, 58, handler, VariableConstants.IdH2OConcentration);
            // Signals 59 to 62 feed the evaporator variables; the voltage and current ones are in
            // the matrix calculator's suppressed engineering list.
            signalsService.Add(instrumentType, 59, handler, VariableConstants.IdEvaporatorPower);
            signalsService.Add(instrumentType, 60, handler, VariableConstants.IdEvaporatorVoltage);
            signalsService.Add(instrumentType, 61, handler, VariableConstants.IdEvaporatorCurrent);
            signalsService.Add(instrumentType, 62, handler, VariableConstants.IdEvaporatorTemperature);
            // Signals 63 to 66 feed the flange heater variables; as with the evaporator, voltage
            // and current are suppressed for ordinary user levels.
            signalsService.Add(instrumentType, 63, handler, VariableConstants.IdFlangeHeaterPower);
            signalsService.Add(instrumentType, 64, handler, VariableConstants.IdFlangeHeaterVoltage);
            signalsService.Add(instrumentType, 65, handler, VariableConstants.IdFlangeHeaterCurrent);
            signalsService.Add(instrumentType, 66, handler, VariableConstants.IdFlangeHeaterTemperature);
            // Signals 67 and 68 feed the condenser variables, the last two entries in the matrix
            // calculator's standard variables.
            signalsService.Add(instrumentType, 67, handler, VariableConstants.IdCondenserEmptying);
            signalsService.Add(instrumentType, 68, handler, VariableConstants.IdCondenserLevel);
        }
    }
}
