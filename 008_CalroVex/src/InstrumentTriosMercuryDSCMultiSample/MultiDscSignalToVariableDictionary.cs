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
    /// Registers the per-sample (A, B, C) signals of the multi-sample DSC instrument type with the
    /// signals service, each bound to the multi-sample variable of the same name. It registers
    /// nothing when the signals service or the variables application is unavailable.
    /// </summary>
    public static class MultiDscSignalToVariableDictionary
    {
        public static void PopulateSignalToVariableDictionary()
        {
            ISignalsService signalsService = ServiceLocator.Current.GetInstance<ISignalsService>();
            if (signalsService == null)
            {
                return;
            }
            IVariablesApp variablesApp = MainApp.App as IVariablesApp;
            if (variablesApp == null)
            {
                return;
            }
            IVariablesHandler variablesHandler = variablesApp.VariablesHandler;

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
        }

        private static void Add(ISignalsService signalsService, IVariablesHandler variablesHandler, DSCSignalIds signal, System.Guid variableId, SampleLocationEnum location)
        {
            signalsService.Add(MercuryInstrumentTypes.MercuryDSCMultiSample, (int)signal, variablesHandler, variableId, "mW",
                new DSCMultiSampleVariableAssociations(signal) { SampleLocation = new List<SampleLocationEnum> { location } });
        }
    }
}
