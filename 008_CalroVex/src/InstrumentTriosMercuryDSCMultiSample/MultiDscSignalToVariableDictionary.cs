/*
 * Binds multi-sample DSC signals to variables. PopulateSignalToVariableDictionary looks up the
 * signals service and the variables handler, then calls Add once for each signal, passing the
 * matching variable id, sample location and unit. Add wraps the signals service call and attaches
 * a DSCMultiSampleVariableAssociations whose location list holds exactly that one location.
 * Nothing is registered unless both lookups succeed.
 */
using System.Collections.Generic;
using CommonServiceLocator;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.InstrumentTriosMercuryDSC;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample
{
    /// <summary>
    /// Registers the per-sample (A, B, C) signals of the multi-sample DSC with the signals service,
    /// under the DSC type the multi-sample instrument reports (at ids the DSC's own table does not
    /// use), each bound to the multi-sample variable of the same name. It registers nothing when
    /// the signals service or the variables application is unavailable.
    /// </summary>
    public static class MultiDscSignalToVariableDictionary
    {
        public static void PopulateSignalToVariableDictionary()
        {
            ISignalsService signalsService = ServiceLocator.Current.GetInstance<ISignalsService>();
            // A null service ends the call before any Add, so a failed lookup never leaves a
            // partial set of registrations.
            if (signalsService == null)
            {
                return;
            }
            // The as cast gives null when MainApp.App does not implement IVariablesApp, and the
            // method then returns before registering anything.
            IVariablesApp variablesApp = MainApp.App as IVariablesApp;
            if (variablesApp == null)
            {
                return;
            }
            // The handler is read once and passed to every Add, so every variable id in this
            // method resolves through the same handler.
            IVariablesHandler variablesHandler = variablesApp.VariablesHandler;

            // These twelve heat flow registrations omit the unit and take Add's default of mW: T1,
            // T4, T4P and T4Px each get A, B and C.
            Add(signalsService, variablesHandler, DSCSignalIds.IdT1HeatFlowAUncal, MultiSampleVariableConstants.IdT1HeatFlowAUncal, SampleLocationEnum.A);
            Add(signalsService, variablesHandler, DSCSignalIds.IdT1HeatFlowBUncal, MultiSampleVariableConstants.IdT1HeatFlowBUncal, SampleLocationEnum.B);
            Add(signalsService, variablesHandler, DSCSignalIds.IdT1HeatFlowCUncal, MultiSampleVariableConstants.IdT1HeatFlowCUncal, SampleLocationEnum.C);
            Add(signalsService, variablesHandler, DSCSignalIds.IdT4HeatFlowAUncal, MultiSampleVariableConstants.IdT4HeatFlowAUncal, SampleLocationEnum.A);
            Add(signalsService, variablesHandler, DSCSignalIds.IdT4HeatFlowBUncal, MultiSampleVariableConstants.IdT4HeatFlowBUncal, SampleLocationEnum.B);
            Add(signalsService, variablesHandler, DSCSignalIds.IdT4HeatFlowCUncal, MultiSampleVariableConstants.IdT4HeatFlowCUncal, SampleLocationEnum.C);
            Add(signalsService, variablesHandler, DSCSignalIds.IdT4PHeatFlowAUncal, MultiSampleVariableConstants.IdT4PHeatFlowAUncal, SampleLocationEnum.A);
            Add(signalsService, variablesHandler, DSCSignalIds.IdT4PHeatFlowBUncal, MultiSampleVariableConstants.IdT4PHeatFlowBUncal, SampleLocationEnum.B);
            Add(signalsService, variablesHandler, DSCSignalIds.IdT4PHeatFlowCUncal, MultiSampleVariableConstants.IdT4PHeatFlowCUncal, SampleLocationEnum.C);
            Add(signalsService, variablesHandler, DSCSignalIds.IdT4PxHeatFlowAUncal, MultiSampleVariableConstants.IdT4PxHeatFlowAUncal, SampleLocationEnum.A);
            Add(signalsService, variablesHandler, DSCSignalIds.IdT4PxHeatFlowBUncal, MultiSampleVariableConstants.IdT4PxHeatFlowBUncal, SampleLocationEnum.B);
            Add(signalsService, variablesHandler, DSCSignalIds.IdT4PxHeatFlowCUncal, MultiSampleVariableConstants.IdT4PxHeatFlowCUncal, SampleLocationEnum.C);
            // Read by the T-zero, temperature and heat capacity calibration analyses.
            Add(signalsService, variablesHandler, DSCSignalIds.IdDeltaT0AuVUnc, MultiSampleVariableConstants.IdDeltaT0AuVUnc, SampleLocationEnum.A, "µV");
            Add(signalsService, variablesHandler, DSCSignalIds.IdDeltaT0BuVUnc, MultiSampleVariableConstants.IdDeltaT0BuVUnc, SampleLocationEnum.B, "µV");
            Add(signalsService, variablesHandler, DSCSignalIds.IdDeltaT0CuVUnc, MultiSampleVariableConstants.IdDeltaT0CuVUnc, SampleLocationEnum.C, "µV");
            // R appears only in this ΔT0 group. The temperature registrations that follow cover A,
            // B and C only.
            Add(signalsService, variablesHandler, DSCSignalIds.IdDeltaT0RuVUnc, MultiSampleVariableConstants.IdDeltaT0RuVUnc, SampleLocationEnum.R, "µV");
            // Temperature signals pass °C. Calibrated and uncalibrated temperatures are separate
            // signal and variable pairs.
            Add(signalsService, variablesHandler, DSCSignalIds.IdTemperatureA, MultiSampleVariableConstants.IdTemperatureA, SampleLocationEnum.A, "°C");
            Add(signalsService, variablesHandler, DSCSignalIds.IdTemperatureB, MultiSampleVariableConstants.IdTemperatureB, SampleLocationEnum.B, "°C");
            Add(signalsService, variablesHandler, DSCSignalIds.IdTemperatureC, MultiSampleVariableConstants.IdTemperatureC, SampleLocationEnum.C, "°C");
            Add(signalsService, variablesHandler, DSCSignalIds.IdTemperatureAUncalibrated, MultiSampleVariableConstants.IdTemperatureAUncalibrated, SampleLocationEnum.A, "°C");
            Add(signalsService, variablesHandler, DSCSignalIds.IdTemperatureBUncalibrated, MultiSampleVariableConstants.IdTemperatureBUncalibrated, SampleLocationEnum.B, "°C");
            Add(signalsService, variablesHandler, DSCSignalIds.IdTemperatureCUncalibrated, MultiSampleVariableConstants.IdTemperatureCUncalibrated, SampleLocationEnum.C, "°C");
        }

        /// <summary>
        /// The units parameter defaults to mW, so only callers that pass a unit get anything else.
        /// Each call registers exactly one signal.
        /// </summary>
        private static void Add(ISignalsService signalsService, IVariablesHandler variablesHandler, DSCSignalIds signal, System.Guid variableId, SampleLocationEnum location, string units = "mW")
        {
            // The signal enum serves twice: cast to int as the service key, and passed whole into
            // the association. A new list per call keeps each signal's location list separate from
            // the others.
            signalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)signal, variablesHandler, variableId, units,
                new DSCMultiSampleVariableAssociations(signal) { SampleLocation = new List<SampleLocationEnum> { location } });
        }
    }
}
