/*
 * Registers the Mercury DSC instrument's signals with the application's signals service, pairing
 * each integer signal id with a variable-name constant, an optional unit label, the shared
 * variables handler and a DSCVariableAssociations object of flags. The one static method first
 * resolves the signals service through the service locator and the variables handler through
 * MainApp.App, and it returns without registering anything if either is missing. It then makes a
 * long fixed run of Add calls, all tagged MercuryInstrumentTypes.MercuryDSC. The class keeps no
 * state of its own, so everything it produces lives in the signals service. Code that looks these
 * ids up there depends on this method having already run.
 */
using System.Collections.Generic;
using CommonServiceLocator;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;

namespace CalroVex.InstrumentTriosMercuryDSC
{
   /// <summary>
   /// Static holder for the single registration routine. It has no fields, so a second call shares
   /// nothing with the first; it simply issues the whole sequence of Add calls again, and what a
   /// repeated id does is decided inside Add.
   /// </summary>
   public static class DscSignalToVariableDictionary
   {
      /// <summary>
      /// Takes no arguments; its only inputs are the global service locator and MainApp.App. The
      /// Add calls are not wrapped in any try/catch. If one of them throws, every registration
      /// after it in this list is skipped and the exception reaches the caller. Registrations made
      /// before the failure stay in the service.
      /// </summary>
      public static void PopulateSignalToVariableDictionary()
      {
         // GetInstance resolves from whatever provider was set on ServiceLocator.Current. The null
         // test below handles a provider that hands back null instead of throwing.
         ISignalsService tSignalsService = ServiceLocator.Current.GetInstance<ISignalsService>();
         IApplicationService tApplicationService = ServiceLocator.Current.GetInstance<IApplicationService>();

         // Without a signals service there is nowhere to register, so the method leaves quietly.
         // The caller gets no sign that zero signals were added.
         if (tSignalsService == null)
         {
            return;
         }
         // The as cast gives null when the application object does not implement IVariablesApp, or
         // when MainApp.App is itself null. The check that follows turns that case into another
         // silent return. The variables handler is needed because every Add below passes it along
         // with the variable name.
         IVariablesApp tVariablesApp = MainApp.App as IVariablesApp;

         if (tVariablesApp == null)
         {
            return;
         }

         // Read once here and passed unchanged to every Add, so all DSC signals registered in this
         // call are tied to this one handler instance. If VariablesHandler is null, that null is
         // passed on as it is, because no check is made.
         IVariablesHandler tVariablesHandler = tVariablesApp.VariablesHandler;

         // Heater channel in three stages: ADC counts, millivolts, then °C. All three are IsRaw
         // with Node set to Control, and only the °C stage is IsRequired. The (int) cast turns the
         // DSCSignalIds member into the integer id that Add takes, and the same member goes to the
         // associations constructor. When an entry is copied to make a new one, both places must
         // be edited together or the id and its associations will disagree.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeaterADC, tVariablesHandler, ThermalVariableConstants.HeaterADC, "ADC",                
                             new DSCVariableAssociations(DSCSignalIds.HeaterADC) { IsRaw = true, Node = MercuryNodeRole.Control });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeaterMv, tVariablesHandler, ThermalVariableConstants.HeaterMV, "mV", 
                             new DSCVariableAssociations(DSCSignalIds.HeaterMv) { IsRaw = true, Node = MercuryNodeRole.Control });
         // The converted heater temperature is the first entry with IsRequired = true. Its flag
         // set differs from its ADC and mV siblings only by that one property.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeaterC, tVariablesHandler, ThermalVariableConstants.HeaterC, "°C",                
                             new DSCVariableAssociations(DSCSignalIds.HeaterC) { IsRaw = true, Node = MercuryNodeRole.Control,  IsRequired = true });
         // Flange channel with the same three-stage layout as the heater: ADC, mV and °C labels,
         // all raw and on the Control node.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.FlangeADC, tVariablesHandler, ThermalVariableConstants.FlangeADC, "ADC",                
                             new DSCVariableAssociations(DSCSignalIds.FlangeADC) { IsRaw = true, Node = MercuryNodeRole.Control });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.FlangeMv, tVariablesHandler, ThermalVariableConstants.FlangeMV, "mV", 
                             new DSCVariableAssociations(DSCSignalIds.FlangeMv) { IsRaw = true, Node = MercuryNodeRole.Control});
         // The flange °C stage combines IsRequired with IsServiceDiagnostic. An associations
         // object can carry several independent flags at once, so setting one flag does not clear
         // another.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.FlangeC, tVariablesHandler, ThermalVariableConstants.FlangeC, "°C",                
                             new DSCVariableAssociations(DSCSignalIds.FlangeC) { IsRaw = true, Node = MercuryNodeRole.Control, IsRequired = true, IsServiceDiagnostic = true });
         // The T0 chain labels its raw counts "Counts", where the heater and flange use "ADC". The
         // unit argument is a plain string passed through as given, so the label shown for a
         // signal is whatever text appears in its own call.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T0ADC, tVariablesHandler, ThermalVariableConstants.T0ADC, "Counts",                
                             new DSCVariableAssociations(DSCSignalIds.T0ADC) { IsRaw = true, Node = MercuryNodeRole.Control});
         // The T0 mV and °C stages add IsServiceDiagnostic but, unlike heater and flange, do not
         // set IsRequired.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T0mV, tVariablesHandler, ThermalVariableConstants.T0MV, "mV",                
                             new DSCVariableAssociations(DSCSignalIds.T0mV) { IsRaw = true, Node = MercuryNodeRole.Control, IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T0C, tVariablesHandler, ThermalVariableConstants.T0C, "°C",                
                             new DSCVariableAssociations(DSCSignalIds.T0C) { IsRaw = true, Node = MercuryNodeRole.Control, IsServiceDiagnostic = true});
         // Uncorrected T0 temperature, raw from the Control node, with no other flags.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T0UncorrectedC, tVariablesHandler, ThermalVariableConstants.T0UncorrectedC, "°C",                
                             new DSCVariableAssociations(DSCSignalIds.T0UncorrectedC) { IsRaw = true, Node = MercuryNodeRole.Control});
         // Reference temperature, a raw Control-node reading marked IsRequired. The continuation
         // indentation differs from its neighbours, which has no effect on the call.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ReferenceC, tVariablesHandler, ThermalVariableConstants.ReferenceC, "°C",                
             new DSCVariableAssociations(DSCSignalIds.ReferenceC) { IsRaw = true, Node = MercuryNodeRole.Control, IsRequired = true });
         // The first entry with a HeatFlowType list, here holding HF_1 and HF_2. A new List is
         // built inside each initializer, so no two registrations share one list object, and
         // changing one entry's list later cannot alter another's. This entry sets no IsRaw or
         // Node; those properties keep whatever default DSCVariableAssociations gives them.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SampleTC, tVariablesHandler, ThermalVariableConstants.SampleTC, "°C",
                            new DSCVariableAssociations(DSCSignalIds.SampleTC) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_1, MercuryHeatFlowType.HF_2 }, NormalUserPermitted = true, IsServiceDiagnostic = true });

         // Filtered T0 temperature with only IsRequired set. Raw flags and node stay at the type's
         // defaults.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T0CFilt, tVariablesHandler, ThermalVariableConstants.T0CFilt, "°C",                
                             new DSCVariableAssociations(DSCSignalIds.T0CFilt) { IsRequired = true});
         // The first entry with a CalibrationTypes list (LN_DSC_T0 and LN_DSC), alongside a
         // HeatFlowType list of HF_1 and HF_2. The two lists are separate properties, so an entry
         // can carry either one, both or neither.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SampleTCUnc, tVariablesHandler, ThermalVariableConstants.SampleTCUnc, "°C",
                            new DSCVariableAssociations(DSCSignalIds.SampleTCUnc) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_1, MercuryHeatFlowType.HF_2 },  CalibrationTypes = new List<CalibrationTypes>() { CalibrationTypes.LN_DSC_T0, CalibrationTypes.LN_DSC } });
         // Uncorrected delta-T in µV, read raw from the Control node and open to normal users as
         // well as marked for service diagnostics.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaTUVUnc, tVariablesHandler, ThermalVariableConstants.DeltaTUVUnc, "µV",
                            new DSCVariableAssociations(DSCSignalIds.DeltaTUVUnc) { IsRaw = true, Node = MercuryNodeRole.Control, NormalUserPermitted = true, IsServiceDiagnostic = true });
         // Heat flow T1 is tagged HF_1 only. Its filtered form on the next entry adds the PTC and
         // TwoD_DSC calibration types and NormalUserPermitted.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT1, tVariablesHandler, ThermalVariableConstants.HeatFlowT1, "mW",
                            new DSCVariableAssociations(DSCSignalIds.HeatFlowT1) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_1 }, IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT1Filt, tVariablesHandler, ThermalVariableConstants.HeatFlowT1Filt, "mW",
                            new DSCVariableAssociations(DSCSignalIds.HeatFlowT1Filt) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_1 }, CalibrationTypes = new List<CalibrationTypes>() { CalibrationTypes.PTC, CalibrationTypes.TwoD_DSC }, NormalUserPermitted = true });
         // Filtered T4 heat flow is tagged HF_2, the single-type counterpart of the HF_1 tag on
         // the T1 entries above.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT4Filt, tVariablesHandler, ThermalVariableConstants.HeatFlowT4Filt, "mW",
                            new DSCVariableAssociations(DSCSignalIds.HeatFlowT4Filt) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_2 } });
         // Uncalibrated sample temperature carries HF_3, the same PTC and TwoD_DSC pair used on
         // the filtered heat flows, and both visibility flags.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SampleTcUncalib, tVariablesHandler, ThermalVariableConstants.SampleTCUncalib, "°C",
                            new DSCVariableAssociations(DSCSignalIds.SampleTcUncalib) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_3 }, CalibrationTypes = new List<CalibrationTypes>() { CalibrationTypes.PTC, CalibrationTypes.TwoD_DSC }, NormalUserPermitted = true, IsServiceDiagnostic = true });
         // Node is set to MercuryNodeRole.None explicitly rather than left unset. Whether None
         // matches the type's default cannot be seen from this file, so the explicit value is what
         // this entry relies on.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SamplePanTcUncalib, tVariablesHandler, ThermalVariableConstants.SamplePanTCUncalib, "°C",
                            new DSCVariableAssociations(DSCSignalIds.SamplePanTcUncalib) { Node = MercuryNodeRole.None, HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_3 }, CalibrationTypes = new List<CalibrationTypes>() { CalibrationTypes.PTC, CalibrationTypes.TwoD_DSC }, IsServiceDiagnostic = true });
         // The calibrated sample-pan temperature uses a CalibrationTypes list whose single member
         // is SamplePanTc, the same name as its signal id. The uncalibrated sibling above uses PTC
         // and TwoD_DSC instead.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SamplePanTc, tVariablesHandler, ThermalVariableConstants.SamplePanTC, "°C",
                   new DSCVariableAssociations(DSCSignalIds.SamplePanTc) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_3 }, CalibrationTypes = new List<CalibrationTypes>() { CalibrationTypes.SamplePanTc }, IsServiceDiagnostic = true });
         // The variable name comes from VariableConstants instead of ThermalVariableConstants.
         // Name constants are drawn from more than one class in this method, so the class prefix
         // in each call is part of the mapping and should not be normalised when editing.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.Temperature, tVariablesHandler, VariableConstants.Temperature, "°C",
             new DSCVariableAssociations(DSCSignalIds.Temperature) { IsRequired = true });
         // Uncorrected direct heat capacity is labelled "mJ/°C". It sets its CalibrationTypes list
         // before its HeatFlowType list; the order of properties in an object initializer does not
         // change the resulting object.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DirectHeatCapacityUnc, tVariablesHandler, ThermalVariableConstants.DirectHeatCapacityUnc, "mJ/°C",
                            new DSCVariableAssociations(DSCSignalIds.DirectHeatCapacityUnc) { CalibrationTypes = new List<CalibrationTypes>() { CalibrationTypes.SamplePanTc }, HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_3 }, NormalUserPermitted = true, IsServiceDiagnostic = true });
         // The corrected direct heat capacity keeps HF_3 but drops the calibration list and adds
         // IsRequired.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DirectHeatCapacity, tVariablesHandler, ThermalVariableConstants.DirectHeatCapacity, "mJ/°C",
                            new DSCVariableAssociations(DSCSignalIds.DirectHeatCapacity) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_3 }, IsRequired = true });
         // Filtered T4P heat flow, tagged HF_3 with the PTC and TwoD_DSC calibration pair and open
         // to normal users.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT4PFilt, tVariablesHandler, ThermalVariableConstants.HeatFlowT4PFilt, "mW",
                            new DSCVariableAssociations(DSCSignalIds.HeatFlowT4PFilt) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_3 }, CalibrationTypes = new List<CalibrationTypes>() { CalibrationTypes.PTC, CalibrationTypes.TwoD_DSC }, NormalUserPermitted = true });
         // The general heat-flow variable, again named from VariableConstants and marked
         // IsRequired, with no heat-flow-type or calibration tags.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlow, tVariablesHandler, VariableConstants.HeatFlow, "mW",
                             new DSCVariableAssociations(DSCSignalIds.HeatFlow) { IsRequired = true });
         // This call uses the Add overload without a unit argument; the name constant is followed
         // straight by the associations. The empty initializer leaves every flag at its default.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.WpG, tVariablesHandler, ThermalVariableConstants.WattsPerGram,
                             new DSCVariableAssociations(DSCSignalIds.WpG) { });
         // Filtered modulated heat-flow amplitude, the first IsModulation entry. It is also
         // IsRequired, as is the modulated temperature amplitude on the next entry.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedHeatFlowAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_HeatFlowFilt, "mW",
                                    new DSCVariableAssociations(DSCSignalIds.ModulatedHeatFlowAmplitudeFilt) { IsModulation = true, IsRequired = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedTemperatureAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_Temperature, "°C",
                                    new DSCVariableAssociations(DSCSignalIds.ModulatedTemperatureAmplitudeFilt) { IsModulation = true, IsRequired = true });
         // Filtered delta-T0 in µV, marked only for service diagnostics.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaT0UvFilt, tVariablesHandler, ThermalVariableConstants.DeltaT0UVFilt, "µV",
                                    new DSCVariableAssociations(DSCSignalIds.DeltaT0UvFilt) { IsServiceDiagnostic = true});        
         // Filtered uncorrected delta-T0 is tied to LN_DSC_T0 alone. The delta-T form below lists
         // both LN_DSC_T0 and LN_DSC.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaT0UncUvFilt, tVariablesHandler, ThermalVariableConstants.DeltaT0UncUVFilt, "µV",
                            new DSCVariableAssociations(DSCSignalIds.DeltaT0UncUvFilt) { CalibrationTypes = new List<CalibrationTypes>() { CalibrationTypes.LN_DSC_T0 } });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaTUncUvFilt, tVariablesHandler, ThermalVariableConstants.DeltaTUncUVFilt, "µV",
                            new DSCVariableAssociations(DSCSignalIds.DeltaTUncUvFilt) { CalibrationTypes = new List<CalibrationTypes>() { CalibrationTypes.LN_DSC_T0, CalibrationTypes.LN_DSC }, IsServiceDiagnostic = true });
         // Filtered delta-T in µV, required and otherwise at defaults. The trailing whitespace and
         // extra indentation have no effect on the call.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaTUvFilt, tVariablesHandler, ThermalVariableConstants.DeltaTUVFilt, "µV",                                    
                                    new DSCVariableAssociations(DSCSignalIds.DeltaTUvFilt) {  IsRequired = true });  
         // The T0 modulated heat capacity is both IsModulation and IsRequired, labelled "mJ/°C".
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT0HeatCapacityFilt, tVariablesHandler, ThermalVariableConstants.Modulated_T0HeatCapacity, "mJ/°C",
                                    new DSCVariableAssociations(DSCSignalIds.ModulatedT0HeatCapacityFilt) { IsModulation = true, IsRequired = true });           
         // Purge flows are read raw from the UI node in "mL/min". Cell purge is required, while
         // base purge is instead open to normal users.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.CellPurgeFlow, tVariablesHandler, ThermalVariableConstants.CellPurgeFlow, "mL/min",
                             new DSCVariableAssociations(DSCSignalIds.CellPurgeFlow) { IsRaw = true, Node = MercuryNodeRole.UI, IsRequired = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.BasePurgeFlow, tVariablesHandler, ThermalVariableConstants.BasePurgeFlow, "mL/min",
                             new DSCVariableAssociations(DSCSignalIds.BasePurgeFlow) { IsRaw = true, Node = MercuryNodeRole.UI, NormalUserPermitted = true });
         // Experiment time uses the no-unit overload and a VariableConstants name, and is marked
         // IsRequired.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ExperimentTimeSeconds, tVariablesHandler, VariableConstants.ExperimentTimeSeconds,                
                             new DSCVariableAssociations(DSCSignalIds.ExperimentTimeSeconds) { IsRequired = true });
         // Requested power and set temperature are raw Control-node values carrying both
         // NormalUserPermitted and IsServiceDiagnostic.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.PowerRequestedW, tVariablesHandler, ThermalVariableConstants.PowerRequestedW, "W",
                            new DSCVariableAssociations(DSCSignalIds.PowerRequestedW) { IsRaw = true, Node = MercuryNodeRole.Control, NormalUserPermitted = true, IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SetTemperatureC, tVariablesHandler, ThermalVariableConstants.SetTemperatureC, "°C",
                          new DSCVariableAssociations(DSCSignalIds.SetTemperatureC) { IsRaw = true, Node = MercuryNodeRole.Control, NormalUserPermitted = true, IsServiceDiagnostic = true });
         // Delivered power is the first entry read from the Fcm node, and it is marked IsRequired.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.PowerDeliveredW, tVariablesHandler, ThermalVariableConstants.PowerDeliveredW, "W",
                                    new DSCVariableAssociations(DSCSignalIds.PowerDeliveredW) { IsRaw = true, Node = MercuryNodeRole.Fcm, IsRequired = true });
         // Delta-T0 raw chain: ADC counts, then mV, both from the Control node.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaT0ADC, tVariablesHandler, ThermalVariableConstants.DeltaT0ADC, "Counts",
                             new DSCVariableAssociations(DSCSignalIds.DeltaT0ADC) { IsRaw = true, Node = MercuryNodeRole.Control });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaT0mV, tVariablesHandler, ThermalVariableConstants.DeltaT0MV, "mV",
                             new DSCVariableAssociations(DSCSignalIds.DeltaT0mV) { IsRaw = true, Node = MercuryNodeRole.Control});
         // The associations argument is null instead of a DSCVariableAssociations object, so no
         // flags, node or tag lists are supplied for this signal. What Add records in that case is
         // decided inside the signals service.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaT0UV, tVariablesHandler, ThermalVariableConstants.DeltaT0UV, "µV", null);             
         // Uncorrected delta-T0 in µV, raw from Control, and carrying both visibility flags.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaT0UVUnc, tVariablesHandler, ThermalVariableConstants.DeltaT0UVUnc, "µV",
                   new DSCVariableAssociations(DSCSignalIds.DeltaT0UVUnc) { IsRaw = true, Node = MercuryNodeRole.Control, NormalUserPermitted = true, IsServiceDiagnostic = true });
         // Delta-T0 °C values, uncorrected and corrected, are registered with empty initializers,
         // so every association property keeps its default.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaT0CUnc, tVariablesHandler, ThermalVariableConstants.DeltaT0CUnc, "°C", 
            new DSCVariableAssociations(DSCSignalIds.DeltaT0CUnc) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaT0C, tVariablesHandler, ThermalVariableConstants.DeltaT0C, "°C", 
            new DSCVariableAssociations(DSCSignalIds.DeltaT0C) { });
         // Written on a single line where the other entries wrap. The filtered uncorrected
         // delta-T0 is marked only IsServiceDiagnostic.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaT0CUncorrectedFilt, tVariablesHandler, ThermalVariableConstants.DeltaT0CUncorrectedFilt, "°C", new DSCVariableAssociations(DSCSignalIds.DeltaT0CUncorrectedFilt) { IsServiceDiagnostic = true });
         // Filtered delta-T0 in °C with all defaults.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaT0CFilt, tVariablesHandler, ThermalVariableConstants.DeltaT0CFilt, "°C",
            new DSCVariableAssociations(DSCSignalIds.DeltaT0CFilt) { });
         // Delta-T raw chain, ADC and mV from the Control node, mirroring the delta-T0 pair above.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaTADC, tVariablesHandler, ThermalVariableConstants.DeltaTADC, "ADC",
                             new DSCVariableAssociations(DSCSignalIds.DeltaTADC) { IsRaw = true, Node = MercuryNodeRole.Control });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaTmV, tVariablesHandler, ThermalVariableConstants.DeltaTMV, "mV",
                             new DSCVariableAssociations(DSCSignalIds.DeltaTmV) { IsRaw = true, Node = MercuryNodeRole.Control });
         // Delta-T in µV, marked only for service diagnostics and not raw.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaTUV, tVariablesHandler, ThermalVariableConstants.DeltaTUV, "µV",
                             new DSCVariableAssociations(DSCSignalIds.DeltaTUV) { IsServiceDiagnostic = true});             
         // Uncorrected delta-T in °C is raw from the Control node, while the corrected form on the
         // next entry is not raw and only IsServiceDiagnostic.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaTCUnc, tVariablesHandler, ThermalVariableConstants.DeltaTCUnc, "°C",
                   new DSCVariableAssociations(DSCSignalIds.DeltaTCUnc) { IsRaw = true, Node = MercuryNodeRole.Control, IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaTC, tVariablesHandler, ThermalVariableConstants.DeltaTC, "°C",
            new DSCVariableAssociations(DSCSignalIds.DeltaTC) { IsServiceDiagnostic = true });
         // Delta-T rate in "°C/s" and the filtered °C forms that follow take default associations.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaTCRate, tVariablesHandler, ThermalVariableConstants.DeltaTCRate, "°C/s",
            new DSCVariableAssociations(DSCSignalIds.DeltaTCRate) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaTCUncFilt, tVariablesHandler, ThermalVariableConstants.DeltaTCUncFilt, "°C",
            new DSCVariableAssociations(DSCSignalIds.DeltaTCUncFilt) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaTCFilt, tVariablesHandler, ThermalVariableConstants.DeltaTCFilt, "°C",
            new DSCVariableAssociations(DSCSignalIds.DeltaTCFilt) { });
         // Reference-junction temperature arrives as raw ADC and mV readings from the Control
         // node. No °C stage for it is registered in this list.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ReferenceJunctionTemperatureADC, tVariablesHandler, ThermalVariableConstants.ReferenceJunctionTemperatureADC, "ADC",                
                             new DSCVariableAssociations(DSCSignalIds.ReferenceJunctionTemperatureADC) { IsRaw = true, Node = MercuryNodeRole.Control });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ReferenceJunctionTemperatureADCmV, tVariablesHandler, ThermalVariableConstants.ReferenceJunctionTemperatureADCmV, "mV",                
                             new DSCVariableAssociations(DSCSignalIds.ReferenceJunctionTemperatureADCmV) { IsRaw = true, Node = MercuryNodeRole.Control });
         // IsCooling uses the no-unit overload and is a raw Control-node value.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IsCooling, tVariablesHandler, ThermalVariableConstants.IsCooling, 
                             new DSCVariableAssociations(DSCSignalIds.IsCooling) { IsRaw = true, Node = MercuryNodeRole.Control });
         // Reference temperature with default associations and a °C label.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ReferenceTC, tVariablesHandler, ThermalVariableConstants.ReferenceTC, "°C",
            new DSCVariableAssociations(DSCSignalIds.ReferenceTC) { });
         // The Rr and Rs coefficients are labelled "°C/W" and the Cr and Cs coefficients "J/°C".
         // All four are marked IsServiceDiagnostic.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.CoefficientRr, tVariablesHandler, ThermalVariableConstants.CoefficientRr, "°C/W",
            new DSCVariableAssociations(DSCSignalIds.CoefficientRr) { IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.CoefficientRs, tVariablesHandler, ThermalVariableConstants.CoefficientRs, "°C/W",
            new DSCVariableAssociations(DSCSignalIds.CoefficientRs) { IsServiceDiagnostic = true });
         // This label is "J/°C", whereas the heat-capacity signals elsewhere in this list use
         // "mJ/°C". The string is passed as given, so the two kinds of value display with
         // different units.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.CoefficientCr, tVariablesHandler, ThermalVariableConstants.CoefficientCr, "J/°C",
            new DSCVariableAssociations(DSCSignalIds.CoefficientCr) { IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.CoefficientCs, tVariablesHandler, ThermalVariableConstants.CoefficientCs, "J/°C",
            new DSCVariableAssociations(DSCSignalIds.CoefficientCs) { IsServiceDiagnostic = true });
         // Sample temperature rate in "°C/s" with all defaults.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SampleTCRate, tVariablesHandler, ThermalVariableConstants.SampleTCRate, "°C/s",
            new DSCVariableAssociations(DSCSignalIds.SampleTCRate) { });
         // Registered without a unit string and marked IsServiceDiagnostic.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.EinsteinsConstant, tVariablesHandler, ThermalVariableConstants.EinsteinsConstant, 
            new DSCVariableAssociations(DSCSignalIds.EinsteinsConstant) { IsServiceDiagnostic = true });
         // Pan resistances are labelled "°C/W". Only the sample-pan entry sets
         // IsServiceDiagnostic; the reference-pan entry keeps defaults.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SamplePanResistance, tVariablesHandler, ThermalVariableConstants.SamplePanResistance, "°C/W",
            new DSCVariableAssociations(DSCSignalIds.SamplePanResistance) { IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ReferencePanResistance, tVariablesHandler, ThermalVariableConstants.ReferencePanResistance, "°C/W",
            new DSCVariableAssociations(DSCSignalIds.ReferencePanResistance) { });
         // T5 temperature uses the no-unit overload with default associations.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T5C, tVariablesHandler, ThermalVariableConstants.T5C,
            new DSCVariableAssociations(DSCSignalIds.T5C) { });
         // The heating-rate ratio unit is the literal text "°C/min/°C/min", passed as given, and
         // the entry is marked IsServiceDiagnostic.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatingRateRatio, tVariablesHandler, ThermalVariableConstants.HeatingRateRatio, "°C/min/°C/min",
            new DSCVariableAssociations(DSCSignalIds.HeatingRateRatio) { IsServiceDiagnostic = true });
         // IsRamping is a raw Control-node flag with no unit.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IsRamping, tVariablesHandler, ThermalVariableConstants.IsRamping,
                   new DSCVariableAssociations(DSCSignalIds.IsRamping) { IsRaw = true, Node = MercuryNodeRole.Control});
         // Pan temperature rates in "°C/s" with default associations.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ReferencePanTCRate, tVariablesHandler, ThermalVariableConstants.ReferencePanTCRate, "°C/s",
            new DSCVariableAssociations(DSCSignalIds.ReferencePanTCRate) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SamplePanTCRate, tVariablesHandler, ThermalVariableConstants.SamplePanTCRate, "°C/s",
            new DSCVariableAssociations(DSCSignalIds.SamplePanTCRate) { });
         // T4 heat flow is tagged HF_2 and T4P is tagged HF_3. Both are open to normal users and
         // marked for diagnostics.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT4, tVariablesHandler, ThermalVariableConstants.HeatFlowT4, "mW",
            new DSCVariableAssociations(DSCSignalIds.HeatFlowT4) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_2 }, NormalUserPermitted = true, IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT4P, tVariablesHandler, ThermalVariableConstants.HeatFlowT4P, "mW",
            new DSCVariableAssociations(DSCSignalIds.HeatFlowT4P) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_3 }, NormalUserPermitted = true, IsServiceDiagnostic = true });
         // The T5 heat flow and filtered T5 entries use the no-unit overload and default
         // associations.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT5, tVariablesHandler, ThermalVariableConstants.HeatFlowT5, 
            new DSCVariableAssociations(DSCSignalIds.HeatFlowT5) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T5Filt, tVariablesHandler, ThermalVariableConstants.T5Filt, 
            new DSCVariableAssociations(DSCSignalIds.T5Filt) { });
         // The uncorrected T1 heat flow is tagged HF_1 and the uncorrected T4 heat flow HF_2, each
         // marked IsServiceDiagnostic.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT1Unc, tVariablesHandler, ThermalVariableConstants.HeatFlowT1Unc, "mW",
            new DSCVariableAssociations(DSCSignalIds.HeatFlowT1Unc) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_1 }, IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT4Unc, tVariablesHandler, ThermalVariableConstants.HeatFlowT4Unc, "mW",
            new DSCVariableAssociations(DSCSignalIds.HeatFlowT4Unc) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_2 }, IsServiceDiagnostic = true });
         // The uncorrected T4P heat flow is tagged HF_2, whereas the T4P and filtered T4P entries
         // above carry HF_3. Each list is set per call, so this entry's tag is independent of its
         // siblings'.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT4PUnc, tVariablesHandler, ThermalVariableConstants.HeatFlowT4PUnc, "mW",
            new DSCVariableAssociations(DSCSignalIds.HeatFlowT4PUnc) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_2 }, IsServiceDiagnostic = true });
         // Uncorrected T5 heat flow in mW with default associations.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT5Unc, tVariablesHandler, ThermalVariableConstants.HeatFlowT5Unc, "mW",
                            new DSCVariableAssociations(DSCSignalIds.HeatFlowT5Unc) { });
         // The T4P_Term1 to T4P_Term4 signal ids map to ThermalVariableConstants named
         // HeatFlowT4Term1 to HeatFlowT4Term4. Signal-id names and variable names need not match,
         // so the pairing in each call is what defines the mapping. All four terms are tagged
         // HF_2.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T4P_Term1, tVariablesHandler, ThermalVariableConstants.HeatFlowT4Term1, "mW",
            new DSCVariableAssociations(DSCSignalIds.T4P_Term1) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_2 } });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T4P_Term2, tVariablesHandler, ThermalVariableConstants.HeatFlowT4Term2, "mW",
            new DSCVariableAssociations(DSCSignalIds.T4P_Term2) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_2 } });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T4P_Term3, tVariablesHandler, ThermalVariableConstants.HeatFlowT4Term3, "mW",
            new DSCVariableAssociations(DSCSignalIds.T4P_Term3) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_2 } });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T4P_Term4, tVariablesHandler, ThermalVariableConstants.HeatFlowT4Term4, "mW",
            new DSCVariableAssociations(DSCSignalIds.T4P_Term4) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_2 } });
         // T0 temperature rate in "°C/s" with default associations.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T0CRate, tVariablesHandler, ThermalVariableConstants.T0CRate, "°C/s",
            new DSCVariableAssociations(DSCSignalIds.T0CRate) { });
         // IsModulating is a raw Control-node flag with no unit, in the same form as IsRamping and
         // IsCooling.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IsModulating, tVariablesHandler, ThermalVariableConstants.IsModulating,
                   new DSCVariableAssociations(DSCSignalIds.IsModulating) { IsRaw = true, Node = MercuryNodeRole.Control});
         // Reference pan temperature in °C, followed by reference heat flow in mW marked for
         // diagnostics.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ReferencePanTC, tVariablesHandler, ThermalVariableConstants.ReferencePanTC, "°C",
            new DSCVariableAssociations(DSCSignalIds.ReferencePanTC) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ReferenceHeatFlow, tVariablesHandler, ThermalVariableConstants.ReferenceHeatFlow, "mW",
            new DSCVariableAssociations(DSCSignalIds.ReferenceHeatFlow) { IsServiceDiagnostic = true });
         // Uncorrected sample-pan temperature is tagged HF_3 only, with no calibration list.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SamplePanTcUnc, tVariablesHandler, ThermalVariableConstants.SamplePanTCUnc, "°C",
                            new DSCVariableAssociations(DSCSignalIds.SamplePanTcUnc) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_3 } });
         // Averaged reference heat flow and the T5 temperature rate after it take default
         // associations; the rate is registered with no unit.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ReferenceHeatFlowAverage, tVariablesHandler, ThermalVariableConstants.ReferenceHeatFlowAverage, "mW",
            new DSCVariableAssociations(DSCSignalIds.ReferenceHeatFlowAverage) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T5TemperatureRate, tVariablesHandler, ThermalVariableConstants.T5TemperatureRate, 
            new DSCVariableAssociations(DSCSignalIds.T5TemperatureRate) { });
         // Reference and averaged sample temperature rates in "°C/s", plus sample heat-flow rate
         // in "mW/s", all with defaults.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ReferenceTCRate, tVariablesHandler, ThermalVariableConstants.ReferenceTCRate, "°C/s",
            new DSCVariableAssociations(DSCSignalIds.ReferenceTCRate) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SampleTCRateAverage, tVariablesHandler, ThermalVariableConstants.SampleTCRateAverage, "°C/s",
            new DSCVariableAssociations(DSCSignalIds.SampleTCRateAverage) { });
         // Registered with the no-unit overload and default associations.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdT5HeatingRateRatio, tVariablesHandler, ThermalVariableConstants.IdT5HeatingRateRatio,
            new DSCVariableAssociations(DSCSignalIds.IdT5HeatingRateRatio) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SampleHeatFlowRate, tVariablesHandler, ThermalVariableConstants.SampleHeatFlowRate, "mW/s",
            new DSCVariableAssociations(DSCSignalIds.SampleHeatFlowRate) { });
         // The rate variable comes from VariableConstants and is raw from the Control node. No
         // unit is passed, even though the signal id names a per-minute rate.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.TempRateCelsiusPerMinute, tVariablesHandler, VariableConstants.TempRateCperMin,
                   new DSCVariableAssociations(DSCSignalIds.TempRateCelsiusPerMinute) { IsRaw = true, Node = MercuryNodeRole.Control });
         // Board temperatures are read raw from different nodes: UI here, Fcm on the next entry
         // and Control further down. Each entry is open to normal users and marked for
         // diagnostics, and the Node property is what distinguishes their source.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdGdmObA2dBoardTempC, tVariablesHandler, ThermalVariableConstants.IdGdmObA2dBoardTempC, "°C",
                             new DSCVariableAssociations(DSCSignalIds.IdGdmObA2dBoardTempC) { IsRaw = true, Node = MercuryNodeRole.UI, NormalUserPermitted = true, IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFcmObA2dBoardTempC, tVariablesHandler, ThermalVariableConstants.IdFcmObA2dBoardTempC, "°C",
                             new DSCVariableAssociations(DSCSignalIds.IdFcmObA2dBoardTempC) { IsRaw = true, Node = MercuryNodeRole.Fcm, NormalUserPermitted = true, IsServiceDiagnostic = true });
         // The RMS current and voltage readings that follow are raw Fcm-node values registered
         // without unit strings.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.PowerSupplyPosCurrentRms, tVariablesHandler, ThermalVariableConstants.PowerSupplyPosCurrentRms,                
                             new DSCVariableAssociations(DSCSignalIds.PowerSupplyPosCurrentRms) { IsRaw = true, Node = MercuryNodeRole.Fcm });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.PowerSupplyNegCurrentRms, tVariablesHandler, ThermalVariableConstants.PowerSupplyNegCurrentRms,                
                             new DSCVariableAssociations(DSCSignalIds.PowerSupplyNegCurrentRms) { IsRaw = true, Node = MercuryNodeRole.Fcm });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.FurnaceACurrentRms, tVariablesHandler, ThermalVariableConstants.FurnaceACurrentRms,                
                             new DSCVariableAssociations(DSCSignalIds.FurnaceACurrentRms) { IsRaw = true, Node = MercuryNodeRole.Fcm });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.FurnaceBCurrentRms, tVariablesHandler, ThermalVariableConstants.FurnaceBCurrentRms,                
                             new DSCVariableAssociations(DSCSignalIds.FurnaceBCurrentRms) { IsRaw = true, Node = MercuryNodeRole.Fcm });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.PowerSupplyPosVoltageRms, tVariablesHandler, ThermalVariableConstants.PowerSupplyPosVoltageRms,                
                             new DSCVariableAssociations(DSCSignalIds.PowerSupplyPosVoltageRms) { IsRaw = true, Node = MercuryNodeRole.Fcm });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.PowerSupplyNegVoltageRms, tVariablesHandler, ThermalVariableConstants.PowerSupplyNegVoltageRms,                
                             new DSCVariableAssociations(DSCSignalIds.PowerSupplyNegVoltageRms) { IsRaw = true, Node = MercuryNodeRole.Fcm });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.FurnaceBVoltageRms, tVariablesHandler, ThermalVariableConstants.FurnaceBVoltageRms,                
                             new DSCVariableAssociations(DSCSignalIds.FurnaceBVoltageRms) { IsRaw = true, Node = MercuryNodeRole.Fcm });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.FurnaceABVoltageRms, tVariablesHandler, ThermalVariableConstants.FurnaceABVoltageRms,                
                             new DSCVariableAssociations(DSCSignalIds.FurnaceABVoltageRms) { IsRaw = true, Node = MercuryNodeRole.Fcm });
         // This board temperature comes from the Control node, unlike the UI and Fcm board
         // temperatures above.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFepObA2dBoardTempC, tVariablesHandler, ThermalVariableConstants.IdFepObA2dBoardTempC, "°C",
                             new DSCVariableAssociations(DSCSignalIds.IdFepObA2dBoardTempC) { IsRaw = true, Node = MercuryNodeRole.Control, NormalUserPermitted = true, IsServiceDiagnostic = true });

         // IsHelium is a raw UI-node value with no unit.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IsHelium, tVariablesHandler, ThermalVariableConstants.IsHelium,
             new DSCVariableAssociations(DSCSignalIds.IsHelium) { IsRaw = true, Node = MercuryNodeRole.UI });
         // Amplifier temperature, raw from the Control node in °C, marked for diagnostics.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdDTAmpTempC, tVariablesHandler, ThermalVariableConstants.IdDTAmpTempC, "°C",
                             new DSCVariableAssociations(DSCSignalIds.IdDTAmpTempC) { IsRaw = true, Node = MercuryNodeRole.Control, IsServiceDiagnostic = true });
         // Supplied power in W, raw from the Fcm node. Requested, delivered and supplied power are
         // three separate signals drawn from two nodes.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.PowerSuppliedW, tVariablesHandler, ThermalVariableConstants.PowerSuppliedW, "W",
                                    new DSCVariableAssociations(DSCSignalIds.PowerSuppliedW) { IsRaw = true, Node = MercuryNodeRole.Fcm });               
         // Filter-constant entries begin here. They use the no-unit overload, and most keep
         // default associations.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstT0CFilt, tVariablesHandler, ThermalVariableConstants.IdFilterConstT0CFilt,
             new DSCVariableAssociations(DSCSignalIds.IdFilterConstT0CFilt) { });
         // The filter constant for the filtered delta-T0 µV signal is the one filter constant
         // marked IsRequired.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstDeltaT0UvFilt, tVariablesHandler, ThermalVariableConstants.IdFilterConstDeltaT0UVFilt,
             new DSCVariableAssociations(DSCSignalIds.IdFilterConstDeltaT0UvFilt) { IsRequired = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstDeltaT0UncUvFilt, tVariablesHandler, ThermalVariableConstants.IdFilterConstDeltaT0UncUVFilt,
             new DSCVariableAssociations(DSCSignalIds.IdFilterConstDeltaT0UncUvFilt) { IsServiceDiagnostic = true });
         // The IdFilterConstT0CUnc and IdFilterConstT0C ids map to variable names that mention
         // DeltaT0CUncorrectedFilt and DeltaT0CFilt. The pairing in the call is what counts, so
         // keep both sides together when editing.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstT0CUnc, tVariablesHandler, ThermalVariableConstants.IdFilterConstDeltaT0CUncorrectedFilt,
            new DSCVariableAssociations(DSCSignalIds.IdFilterConstT0CUnc) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstT0C, tVariablesHandler, ThermalVariableConstants.IdFilterConstDeltaT0CFilt,
             new DSCVariableAssociations(DSCSignalIds.IdFilterConstT0C) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstDeltaTUncUvFilt, tVariablesHandler, ThermalVariableConstants.IdFilterConstDeltaTUncUVFilt,
             new DSCVariableAssociations(DSCSignalIds.IdFilterConstDeltaTUncUvFilt) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstDeltaTUvFilt, tVariablesHandler, ThermalVariableConstants.IdFilterConstDeltaTUVFilt,
             new DSCVariableAssociations(DSCSignalIds.IdFilterConstDeltaTUvFilt) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstDeltaTCUncFilt, tVariablesHandler, ThermalVariableConstants.IdFilterConstDeltaTCUncFilt,
             new DSCVariableAssociations(DSCSignalIds.IdFilterConstDeltaTCUncFilt) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstDeltaTCFilt, tVariablesHandler, ThermalVariableConstants.IdFilterConstDeltaTCFilt,
             new DSCVariableAssociations(DSCSignalIds.IdFilterConstDeltaTCFilt) { });
         // T1 heat-flow filter constant, marked only for diagnostics.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstHeatFlowT1Filt, tVariablesHandler, ThermalVariableConstants.IdFilterConstHeatFlowT1Filt,
             new DSCVariableAssociations(DSCSignalIds.IdFilterConstHeatFlowT1Filt) { IsServiceDiagnostic = true });
         // The T4 heat-flow filter constant carries the PTC and TwoD_DSC calibration pair, an HF_2
         // tag and both visibility flags, the same tag set as the filtered T4 heat flow it pairs
         // with by name.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstHeatFlowT4Filt, tVariablesHandler, ThermalVariableConstants.IdFilterConstHeatFlowT4Filt,
             new DSCVariableAssociations(DSCSignalIds.IdFilterConstHeatFlowT4Filt) { CalibrationTypes = new List<CalibrationTypes>() { CalibrationTypes.PTC, CalibrationTypes.TwoD_DSC }, HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_2 }, NormalUserPermitted = true, IsServiceDiagnostic = true});
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstHeatFlowT5Filt, tVariablesHandler, ThermalVariableConstants.IdFilterConstHeatFlowT5Filt,
            new DSCVariableAssociations(DSCSignalIds.IdFilterConstHeatFlowT5Filt) { });
         // The variable constant here has no Id prefix, while the neighbouring filter constants
         // do. The entry is tagged HF_3 and is open to normal users.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstHeatFlowT4PFilt, tVariablesHandler,ThermalVariableConstants.FilterConstHeatFlowT4PFilt,
            new DSCVariableAssociations(DSCSignalIds.IdFilterConstHeatFlowT4PFilt) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_3 }, NormalUserPermitted = true, IsServiceDiagnostic = true });
         // The real sample and reference temperatures are registered with no unit and default
         // associations.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.RealSampleTemperature, tVariablesHandler, ThermalVariableConstants.IdRealSampleTemperature, 
            new DSCVariableAssociations(DSCSignalIds.RealSampleTemperature) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.RealReferenceTemperature, tVariablesHandler, ThermalVariableConstants.IdRealReferenceTemperature, 
            new DSCVariableAssociations(DSCSignalIds.RealReferenceTemperature) { });
         // Pre-filter T0 values use the no-unit overload; only the uncorrected one is marked for
         // diagnostics.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T0CUncorrectedCPreFilt, tVariablesHandler, ThermalVariableConstants.T0CUncorrectedCPreFilt,
             new DSCVariableAssociations(DSCSignalIds.T0CUncorrectedCPreFilt) { IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T0_C_PreFilt, tVariablesHandler, ThermalVariableConstants.T0CPreFilt,
             new DSCVariableAssociations(DSCSignalIds.T0_C_PreFilt) { });
         // Pre-filter uncorrected delta-T and delta-T0 in µV. The delta-T0 entry sets Node to None
         // explicitly.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaTUVUncPreFilt, tVariablesHandler, ThermalVariableConstants.DeltaTUVUncPreFilt, "µV",
             new DSCVariableAssociations(DSCSignalIds.DeltaTUVUncPreFilt) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DeltaT0UVUncPreFilt, tVariablesHandler, ThermalVariableConstants.DeltaT0UVUncPreFilt, "µV",
             new DSCVariableAssociations(DSCSignalIds.DeltaT0UVUncPreFilt) { Node = MercuryNodeRole.None });
         // T1 delta-T in µV is tagged HF_1 with Node None and both visibility flags. The °C form
         // after it keeps HF_1 but uses the no-unit overload.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T1DeltaTUV, tVariablesHandler, ThermalVariableConstants.T1DeltaTUV, "µV",
                             new DSCVariableAssociations(DSCSignalIds.T1DeltaTUV) { Node = MercuryNodeRole.None, HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_1 }, NormalUserPermitted = true, IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T1DeltaTC, tVariablesHandler, ThermalVariableConstants.T1DeltaTC,
            new DSCVariableAssociations(DSCSignalIds.T1DeltaTC) { HeatFlowType = new List<MercuryHeatFlowType>() { MercuryHeatFlowType.HF_1 }, IsServiceDiagnostic = true });         
         // Filtered uncorrected T0 is tied to the LN_DSC_T0 calibration type and open to normal
         // users.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.T0UncorrectedCFilt, tVariablesHandler, ThermalVariableConstants.T0UncorrectedCFilt, "°C",
                              new DSCVariableAssociations(DSCSignalIds.T0UncorrectedCFilt) { CalibrationTypes = new List<CalibrationTypes>() { CalibrationTypes.LN_DSC_T0 }, NormalUserPermitted = true, IsServiceDiagnostic = true });
         // From here the IsModulation flag dominates. The sample heat flow adds
         // IsServiceDiagnostic, and the reference heat-flow rate after it is labelled "mW/s".
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SampleHeatFlow, tVariablesHandler, ThermalVariableConstants.SampleHeatFlow, "mW",
            new DSCVariableAssociations(DSCSignalIds.SampleHeatFlow) { IsModulation = true, IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ReferenceHeatFlowRate, tVariablesHandler, ThermalVariableConstants.ReferenceHeatFlowRate, "mW/s",
             new DSCVariableAssociations(DSCSignalIds.ReferenceHeatFlowRate) { IsModulation = true });
         // The filtered modulated temperature, phase angle, sine and cosine are all IsModulation.
         // The last three carry the "Rad" label.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedTemperatureFilt, tVariablesHandler, ThermalVariableConstants.Modulated_TemperatureFilt, "°C",
            new DSCVariableAssociations(DSCSignalIds.ModulatedTemperatureFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedPhaseAngle, tVariablesHandler, ThermalVariableConstants.Modulated_PhaseAngle, "Rad", 
             new DSCVariableAssociations(DSCSignalIds.ModulatedPhaseAngle) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSine, tVariablesHandler, ThermalVariableConstants.Modulated_Sine, "Rad", 
             new DSCVariableAssociations(DSCSignalIds.ModulatedSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedCosine, tVariablesHandler, ThermalVariableConstants.Modulated_Cosine, "Rad", 
             new DSCVariableAssociations(DSCSignalIds.ModulatedCosine) { IsModulation = true });
         // Averaged modulated values draw names from MercuryMDSCVariableConstants, a third source
         // of constants, apart from the pan averages, which use ThermalVariableConstants. None of
         // them pass a unit.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageHeatFlow, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageSampleHeatFlow, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageHeatFlow) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageReferenceHeatFlow, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageReferenceHeatFlow, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageReferenceHeatFlow) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageTemperature, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageSampleTemperature, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageTemperature) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageSamplePanTemperature, tVariablesHandler, ThermalVariableConstants.Modulated_Average_SamplePanTemperature, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageSamplePanTemperature) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageReferenceTemperature, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageReferenceTemperature, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageReferenceTemperature) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageReferencePanTemperature, tVariablesHandler, ThermalVariableConstants.Modulated_Average_ReferencePanTemperature, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageReferencePanTemperature) { IsModulation = true });
         // Baseline-subtracted sine and cosine components follow in averaged and instantaneous
         // pairs for heat flow, temperature, sample, reference and pan quantities. Every one is
         // IsModulation only, named from MercuryMDSCVariableConstants and registered without a
         // unit.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedHeatFlowSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedHeatFlowSine,
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedHeatFlowSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedHeatFlowSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedHeatFlowSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedHeatFlowSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedHeatFlowCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedHeatFlowCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedHeatFlowCosine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedHeatFlowCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedHeatFlowCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedHeatFlowCosine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedTemperatureSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedTemperatureSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedTemperatureSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedTemperatureSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedTemperatureSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedTemperatureSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedTemperatureCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedTemperatureCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedTemperatureCosine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedTemperatureCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedTemperatureCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedTemperatureCosine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedSampleHeatFlowSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedSampleHeatFlowSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedSampleHeatFlowSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedSampleHeatFlowSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedSampleHeatFlowSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedSampleHeatFlowSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedSampleHeatFlowCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedSampleHeatFlowCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedSampleHeatFlowCosine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedSampleHeatFlowCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedSampleHeatFlowCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedSampleHeatFlowCosine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedReferenceHeatFlowSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedReferenceHeatFlowSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedReferenceHeatFlowSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedReferenceHeatFlowSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedReferenceHeatFlowSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedReferenceHeatFlowSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedReferenceHeatFlowCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedReferenceHeatFlowCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedReferenceHeatFlowCosine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedReferenceHeatFlowCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedReferenceHeatFlowCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedReferenceHeatFlowCosine) { IsModulation = true });
         // The sample-temperature set is not listed strictly in pairs here. The instantaneous
         // sample sine appears further down, after the reference sine pair, and its id and name
         // constant are still paired within its own call.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedSampleTemperatureSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedSampleTemperatureSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedSampleTemperatureSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedSampleTemperatureCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedSampleTemperatureCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedSampleTemperatureCosine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedSampleTemperatureCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedSampleTemperatureCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedSampleTemperatureCosine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedReferenceTemperatureSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedReferenceTemperatureSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedReferenceTemperatureSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedReferenceTemperatureSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedReferenceTemperatureSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedReferenceTemperatureSine) { IsModulation = true });
         // Instantaneous baseline-subtracted sample temperature sine, registered apart from its
         // averaged counterpart above.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedSampleTemperatureSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedSampleTemperatureSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedSampleTemperatureSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedReferenceTemperatureCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedReferenceTemperatureCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedReferenceTemperatureCosine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedReferenceTemperatureCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedReferenceTemperatureCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedReferenceTemperatureCosine) { IsModulation = true });
         // Sample-pan and reference-pan sine and cosine components complete the
         // baseline-subtracted group, again in averaged and instantaneous pairs.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedSamplePanTemperatureSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedSamplePanTemperatureSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedSamplePanTemperatureSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedSamplePanTemperatureSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedSamplePanTemperatureSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedSamplePanTemperatureSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedSamplePanTemperatureCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedSamplePanTemperatureCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedSamplePanTemperatureCosine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedSamplePanTemperatureCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedSamplePanTemperatureCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedSamplePanTemperatureCosine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedReferencePanTemperatureSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedReferencePanTemperatureSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedReferencePanTemperatureSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedReferencePanTemperatureSine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedReferencePanTemperatureSine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedReferencePanTemperatureSine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageBaselineSubtractedReferencePanTemperatureCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageBaselineSubtractedReferencePanTemperatureCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageBaselineSubtractedReferencePanTemperatureCosine) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedReferencePanTemperatureCosine, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedReferencePanTemperatureCosine, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedReferencePanTemperatureCosine) { IsModulation = true });
         // Amplitude and phase entries mostly come in pairs. The filtered form is named from
         // ThermalVariableConstants with a unit ("mW" or "Rad"), and the plain form is named from
         // MercuryMDSCVariableConstants with no unit.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedHeatFlowAmplitudeFiltered, tVariablesHandler, ThermalVariableConstants.Modulated_HeatFlowAmplitudeFilt, "mW", 
             new DSCVariableAssociations(DSCSignalIds.ModulatedHeatFlowAmplitudeFiltered) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedHeatFlowAmplitude, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedHeatFlowAmplitude, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedHeatFlowAmplitude) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedHeatFlowPhaseFilt, tVariablesHandler, ThermalVariableConstants.Modulated_HeatFlowPhaseFilt, "Rad",
             new DSCVariableAssociations(DSCSignalIds.ModulatedHeatFlowPhaseFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedHeatFlowPhase, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedHeatFlowPhase, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedHeatFlowPhase) { IsModulation = true });
         // Sample heat-flow amplitude, phase, and sine and cosine amplitudes, each in a filtered
         // and a plain variant under the same naming split.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSampleHeatFlowAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_SampleHeatFlowFilt, "mW",
            new DSCVariableAssociations(DSCSignalIds.ModulatedSampleHeatFlowAmplitudeFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSampleHeatFlowAmplitude, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedSampleHeatFlowAmplitude, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedSampleHeatFlowAmplitude) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSampleHeatFlowPhaseFilt, tVariablesHandler, ThermalVariableConstants.Modulated_SampleHeatFlowPhaseFilt, "Rad",
             new DSCVariableAssociations(DSCSignalIds.ModulatedSampleHeatFlowPhaseFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSampleHeatFlowPhase, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedSampleHeatFlowPhase, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedSampleHeatFlowPhase) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSampleHeatFlowSineAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_SampleHeatFlowSineAmplitudeFilt, "mW",
            new DSCVariableAssociations(DSCSignalIds.ModulatedSampleHeatFlowSineAmplitudeFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSampleHeatFlowSineAmplitude, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedSampleHeatFlowSineAmplitude, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedSampleHeatFlowSineAmplitude) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSampleHeatFlowCosineAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_SampleHeatFlowCosineAmplitudeFilt, "mW",
            new DSCVariableAssociations(DSCSignalIds.ModulatedSampleHeatFlowCosineAmplitudeFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSampleHeatFlowCosineAmplitude, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedSampleHeatFlowCosineAmplitude, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedSampleHeatFlowCosineAmplitude) { IsModulation = true });
         // Both ModulatedReferenceHeatFlowAmplitudeFilt and
         // ModulatedReferenceHeatFlowAmplitudeFiltered are registered, as separate ids mapped to
         // separate variable names. They should not be merged as if they were one signal.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceHeatFlowAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_ReferenceHeatFlowFilt, "mW",
            new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceHeatFlowAmplitudeFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceHeatFlowAmplitudeFiltered, tVariablesHandler, ThermalVariableConstants.Modulated_ReferenceHeatFlowAmplitudeFilt, "mW",
            new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceHeatFlowAmplitudeFiltered) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceHeatFlowAmplitude, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedReferenceHeatFlowAmplitude, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceHeatFlowAmplitude) { IsModulation = true });
         // Reference heat-flow phase and sine and cosine amplitudes follow the filtered and plain
         // pattern.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceHeatFlowPhaseFilt, tVariablesHandler, ThermalVariableConstants.Modulated_ReferenceHeatFlowPhaseFilt, "Rad",
            new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceHeatFlowPhaseFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceHeatFlowPhase, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedReferenceHeatFlowPhase, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceHeatFlowPhase) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceHeatFlowSineAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_ReferenceHeatFlowSineAmplitudeFilt, "mW",
            new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceHeatFlowSineAmplitudeFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceHeatFlowSineAmplitude, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedReferenceHeatFlowSineAmplitude, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceHeatFlowSineAmplitude) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceHeatFlowCosineAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_ReferenceHeatFlowCosineAmplitudeFilt, "mW",
            new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceHeatFlowCosineAmplitudeFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceHeatFlowCosineAmplitude, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedReferenceHeatFlowCosineAmplitude, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceHeatFlowCosineAmplitude) { IsModulation = true });
         // Sample-pan temperature amplitude has three ids: ...Filt, ...Filtered and the plain
         // amplitude. Each maps to its own name constant.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSamplePanTemperatureAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_SamplePanTemperatureFilt, "°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedSamplePanTemperatureAmplitudeFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSamplePanTemperatureAmplitudeFiltered, tVariablesHandler, ThermalVariableConstants.Modulated_SamplePanTemperatureAmplitudeFilt, "°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedSamplePanTemperatureAmplitudeFiltered) { IsModulation = true });  
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSamplePanTemperatureAmplitude, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedSamplePanTemperatureAmplitude, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedSamplePanTemperatureAmplitude) { IsModulation = true });
         // Reference-pan and overall temperature amplitudes keep the filtered form with a °C label
         // and the plain form without a unit.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferencePanTemperatureAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_ReferencePanTemperatureFilt, "°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedReferencePanTemperatureAmplitudeFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferencePanTemperatureAmplitude, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedReferencePanTemperatureAmplitude, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedReferencePanTemperatureAmplitude) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedTemperatureAmplitudeFiltered, tVariablesHandler, ThermalVariableConstants.Modulated_TemperatureAmplitudeFilt, "°C", 
             new DSCVariableAssociations(DSCSignalIds.ModulatedTemperatureAmplitudeFiltered) { IsModulation = true });  
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedTemperatureAmplitude, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedTemperatureAmplitude, 
             new DSCVariableAssociations(DSCSignalIds.ModulatedTemperatureAmplitude) { IsModulation = true });                                    
         // The cosine and sine temperature amplitude ids map to variable names that include
         // "SampleTemperature".
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedTemperatureCosineAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_SampleTemperatureCosineAmplitudeFilt, "°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedTemperatureCosineAmplitudeFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedTemperatureCosineAmplitude, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedSampleTemperatureCosineAmplitude,                
                             new DSCVariableAssociations(DSCSignalIds.ModulatedTemperatureCosineAmplitude) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedTemperatureSineAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_SampleTemperatureSineAmplitudeFilt, "°C", 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedTemperatureSineAmplitudeFilt) { IsModulation = true });
         // This plain sine amplitude is named from ThermalVariableConstants, not
         // MercuryMDSCVariableConstants, so it does not follow the split used by the other plain
         // amplitudes. Only the constant written in this call decides which variable is bound.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedTemperatureSineAmplitude, tVariablesHandler, ThermalVariableConstants.Modulated_SampleTemperatureSineAmplitude,                
                             new DSCVariableAssociations(DSCSignalIds.ModulatedTemperatureSineAmplitude ) { IsModulation = true });
         // Reference temperature cosine and sine amplitudes, filtered with a °C label and plain
         // without a unit.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceTemperatureCosineAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_ReferenceTemperatureCosineAmplitudeFilt, "°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceTemperatureCosineAmplitudeFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceTemperatureCosineAmplitude, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedReferenceTemperatureCosineAmplitude,                
                             new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceTemperatureCosineAmplitude) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceTemperatureSineAmplitudeFilt, tVariablesHandler, ThermalVariableConstants.Modulated_ReferenceTemperatureSineAmplitudeFilt, "°C", 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceTemperatureSineAmplitudeFilt) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceTemperatureSineAmplitude, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedReferenceTemperatureSineAmplitude,                
                             new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceTemperatureSineAmplitude) { IsModulation = true });
         // Averaged total heat flow and temperature map to the MercuryMDSCVariableConstants
         // averages that have no "Sample" in their names.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageTotalHeatFlow, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageHeatFlow, 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageTotalHeatFlow) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedAverageTotalTemperature, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedAverageTemperature,                 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedAverageTotalTemperature) { IsModulation = true });
         // Filtered sample heat-flow amplitude and reference-pan temperature amplitude, the
         // ...Filtered variants with their own name constants.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSampleHeatFlowAmplitudeFiltered, tVariablesHandler, ThermalVariableConstants.Modulated_SampleHeatFlowAmplitudeFilt, "mW",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedSampleHeatFlowAmplitudeFiltered) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferencePanTemperatureAmplitudeFiltered, tVariablesHandler, ThermalVariableConstants.Modulated_ReferencePanTemperatureAmplitudeFilt, "°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedReferencePanTemperatureAmplitudeFiltered) { IsModulation = true });
         // The full baseline-subtracted signals, not split into sine and cosine, are IsModulation
         // entries with no unit. Spaces before the closing parenthesis on the ids do not affect
         // the call.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedHeatFlow , tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedHeatFlow, 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedHeatFlow) { IsModulation = true });                                  
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedTemperature , tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedTemperature,
                             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedTemperature) { IsModulation = true });                                  
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedSampleHeatFlow, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedSampleHeatFlow,
                             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedSampleHeatFlow) { IsModulation = true });                                  
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedSampleTemperature, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedSampleTemperature, 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedSampleTemperature) { IsModulation = true });                                  
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedReferenceTemperature, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedReferenceTemperature, 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedReferenceTemperature) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedSamplePanTemperature, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedSamplePanTemperature, 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedSamplePanTemperature) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedReferencePanTemperature, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedReferencePanTemperature, 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedReferencePanTemperature) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedBaselineSubtractedReferenceHeatFlow, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedBaselineSubtractedReferenceHeatFlow,
                             new DSCVariableAssociations(DSCSignalIds.ModulatedBaselineSubtractedReferenceHeatFlow) { IsModulation = true });                                  
         // Temperature phases for the overall, sample-pan and reference-pan cases, named from
         // MercuryMDSCVariableConstants.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedTemperaturePhase, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedTemperaturePhase,                 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedTemperaturePhase) { IsModulation = true });                                  
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSamplePanTemperaturePhase, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedSamplePanTemperaturePhase,                 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedSamplePanTemperaturePhase) { IsModulation = true });                                  
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferencePanTemperaturePhase, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedReferencePanTemperaturePhase,                 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedReferencePanTemperaturePhase) { IsModulation = true });                                  
         // The heat-flow phase shift is named from ThermalVariableConstants and labelled "Rad".
         // The sample and reference phase shifts after it use MercuryMDSCVariableConstants with no
         // unit.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedHeatFlowPhaseShift, tVariablesHandler, ThermalVariableConstants.Modulated_HeatFlowPhaseShift, "Rad",
                             new DSCVariableAssociations( DSCSignalIds.ModulatedHeatFlowPhaseShift ) { IsModulation = true });                 
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSampleHeatFlowPhaseShift, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedSampleHeatFlowPhaseShift,                 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedSampleHeatFlowPhaseShift) { IsModulation = true });                                  
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceHeatFlowPhaseShift, tVariablesHandler, MercuryMDSCVariableConstants.IdModulatedReferenceHeatFlowPhaseShift,                 
                             new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceHeatFlowPhaseShift) { IsModulation = true });
         // Underlying heating, sample and reference rates are all labelled "°C/s" and flagged
         // IsModulation.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedUnderlyingHeatingRate, tVariablesHandler, ThermalVariableConstants.Modulated_UnderlyingHeatingRate, "°C/s", 
                             new DSCVariableAssociations( DSCSignalIds.ModulatedUnderlyingHeatingRate ) { IsModulation = true });                 
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedUnderlyingSampleRate, tVariablesHandler, ThermalVariableConstants.Modulated_UnderlyingSampleRate, "°C/s", 
                             new DSCVariableAssociations( DSCSignalIds.ModulatedUnderlyingSampleRate ) { IsModulation = true });                 
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedUnderlyingReferenceRate, tVariablesHandler, ThermalVariableConstants.Modulated_UnderlyingReferenceRate, "°C/s", 
                             new DSCVariableAssociations( DSCSignalIds.ModulatedUnderlyingReferenceRate ) { IsModulation = true });                 
         // Modulated heat capacity and the apparent and T0 sample and reference heat capacities
         // are labelled "mJ/°C".
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedHeatCapacity, tVariablesHandler, ThermalVariableConstants.Modulated_HeatCapacity, "mJ/°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedHeatCapacity) { IsModulation = true });                                
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedSampleApparentHeatCapacity, tVariablesHandler, ThermalVariableConstants.Modulated_SampleApparentHeatCapacity, "mJ/°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedSampleApparentHeatCapacity) { IsModulation = true });                                
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReferenceApparentHeatCapacity, tVariablesHandler, ThermalVariableConstants.Modulated_ReferenceApparentHeatCapacity, "mJ/°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedReferenceApparentHeatCapacity) { IsModulation = true });                           
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT0SampleHeatCapacity, tVariablesHandler, ThermalVariableConstants.Modulated_T0SampleHeatCapacity, "mJ/°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedT0SampleHeatCapacity) { IsModulation = true });                                
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT0ReferenceHeatCapacity, tVariablesHandler, ThermalVariableConstants.Modulated_T0ReferenceHeatCapacity, "mJ/°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedT0ReferenceHeatCapacity) { IsModulation = true });                                
         // T1 results: total heat flow, reversing and non-reversing heat capacity and heat flow.
         // Only the uncorrected reversing heat capacity adds IsServiceDiagnostic.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT1TotalHeatFlow, tVariablesHandler, ThermalVariableConstants.Modulated_T1TotalHeatFlow, "mW",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedT1TotalHeatFlow) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT1ReversingHeatCapacityFinalUnc, tVariablesHandler, ThermalVariableConstants.ModulatedT1HeatCapacityReversingUnc, "mJ/°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedT1ReversingHeatCapacityFinalUnc) { IsModulation = true, IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT1HeatCapacityReversingFinal, tVariablesHandler, ThermalVariableConstants.Modulated_T1HeatCapacityReversing, "mJ/°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedT1HeatCapacityReversingFinal) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT1HeatCapacityNonReversingFinal, tVariablesHandler, ThermalVariableConstants.Modulated_T1HeatCapacityNonReversing, "mJ/°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedT1HeatCapacityNonReversingFinal) { IsModulation = true} );
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT1HeatFlowNonReversingFinal, tVariablesHandler, ThermalVariableConstants.Modulated_T1HeatFlowNonReversing, "mW",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedT1HeatFlowNonReversingFinal) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT1ReversingHeatFlowFinal, tVariablesHandler, ThermalVariableConstants.Modulated_T1ReversingHeatFlow, "mW",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedT1ReversingHeatFlowFinal) { IsModulation = true });
         // T0 results mirror the T1 block above, again with only the uncorrected reversing heat
         // capacity marked for diagnostics.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT0TotalHeatFlow, tVariablesHandler, ThermalVariableConstants.Modulated_T0TotalHeatFlow, "mW",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedT0TotalHeatFlow) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT0ReversingHeatCapacityFinalUnc, tVariablesHandler, ThermalVariableConstants.Modulated_T0HeatCapacityReversingUnc, "mJ/°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedT0ReversingHeatCapacityFinalUnc) { IsModulation = true, IsServiceDiagnostic = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT0ReversingHeatCapacityFinal, tVariablesHandler, ThermalVariableConstants.Modulated_T0ReversingHeatCapacity, "mJ/°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedT0ReversingHeatCapacityFinal) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT0HeatCapacityNonReversingFinal, tVariablesHandler, ThermalVariableConstants.Modulated_T0HeatCapacityNonReversing, "mJ/°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedT0HeatCapacityNonReversingFinal) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT0ReversingHeatFlowFinal, tVariablesHandler, ThermalVariableConstants.Modulated_T0ReversingHeatFlow, "mW",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedT0ReversingHeatFlowFinal) { IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedT0HeatFlowNonReversingFinal, tVariablesHandler, ThermalVariableConstants.Modulated_T0HeatFlowNonReversing, "mW",
                             new DSCVariableAssociations( DSCSignalIds.ModulatedT0HeatFlowNonReversingFinal ) { IsModulation = true });                 
         // The final modulated totals are where IsModulation and IsRequired are set together:
         // total heat flow, reversing heat capacity, reversing heat flow and non-reversing heat
         // flow.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedTotalHeatFlowFinal, tVariablesHandler, ThermalVariableConstants.Modulated_TotalHeatFlowFinal, "mW",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedTotalHeatFlowFinal) { IsModulation = true, IsRequired = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReversingHeatCapacityFinal, tVariablesHandler, ThermalVariableConstants.Modulated_ReversingHeatCapacityFinal, "mJ/°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedReversingHeatCapacityFinal) { IsModulation = true, IsRequired = true });
         // The final non-reversing heat capacity is not required but is open to normal users.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.Modulated_HeatCapacityNonReversingFinal, tVariablesHandler, ThermalVariableConstants.Modulated_HeatCapacityNonReversingFinal, "mJ/°C",
                   new DSCVariableAssociations(DSCSignalIds.Modulated_HeatCapacityNonReversingFinal) { IsModulation = true, NormalUserPermitted = true });
         // The uncorrected reversing heat capacity is tied to the LN_MDSC calibration type, the
         // only use of that type in this list.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedHeatCapacityReversingUncFinal, tVariablesHandler, ThermalVariableConstants.Modulated_HeatCapacityReversingUncFinal, "mJ/°C",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedHeatCapacityReversingUncFinal) { IsModulation = true, CalibrationTypes = new List<CalibrationTypes>() { CalibrationTypes.LN_MDSC }, NormalUserPermitted = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedReversingHeatFlowFinal, tVariablesHandler, ThermalVariableConstants.Modulated_ReversingHeatFlowFinal, "mW",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedReversingHeatFlowFinal) { IsModulation = true, IsRequired = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ModulatedHeatFlowNonReversingFinal, tVariablesHandler, ThermalVariableConstants.Modulated_HeatFlowNonReversingFinal, "mW",
                             new DSCVariableAssociations(DSCSignalIds.ModulatedHeatFlowNonReversingFinal) { IsModulation = true, IsRequired = true });         
         // Intensity readings come raw from the Pca node and are labelled "mW/cm²".
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.SampleIntensity, tVariablesHandler, ThermalVariableConstants.SampleIntensity, "mW/cm²",
                             new DSCVariableAssociations(DSCSignalIds.SampleIntensity) { IsRaw = true, Node = MercuryNodeRole.Pca });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ReferenceIntensity, tVariablesHandler, ThermalVariableConstants.ReferenceIntensity, "mW/cm²",
                             new DSCVariableAssociations(DSCSignalIds.ReferenceIntensity) { IsRaw = true, Node = MercuryNodeRole.Pca });
         // Tank level comes raw from the Lnp node, with no unit.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.LnpTankLevel, tVariablesHandler, ThermalVariableConstants.LNP_TankLevel,
                             new DSCVariableAssociations(DSCSignalIds.LnpTankLevel) { IsRaw = true, Node = MercuryNodeRole.Lnp });
         // Coefficients and gains from the Control node, raw and without units. The
         // PCoefficient/PidP-style pairs are separate ids bound to separate variable names.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.PCoefficient, tVariablesHandler, ThermalVariableConstants.PCoefficient,
                             new DSCVariableAssociations(DSCSignalIds.PCoefficient) { IsRaw = true, Node = MercuryNodeRole.Control });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.ICoefficient, tVariablesHandler, ThermalVariableConstants.ICoefficient,
                             new DSCVariableAssociations(DSCSignalIds.ICoefficient) { IsRaw = true, Node = MercuryNodeRole.Control });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.DCoefficient, tVariablesHandler, ThermalVariableConstants.DCoefficient,
                             new DSCVariableAssociations(DSCSignalIds.DCoefficient) { IsRaw = true, Node = MercuryNodeRole.Control });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.PidP, tVariablesHandler, ThermalVariableConstants.PID_P,
                             new DSCVariableAssociations(DSCSignalIds.PidP) { IsRaw = true, Node = MercuryNodeRole.Control });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.PidI, tVariablesHandler, ThermalVariableConstants.PID_I,
                             new DSCVariableAssociations(DSCSignalIds.PidI) { IsRaw = true, Node = MercuryNodeRole.Control });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.PidD, tVariablesHandler, ThermalVariableConstants.PID_D,
                             new DSCVariableAssociations(DSCSignalIds.PidD) { IsRaw = true, Node = MercuryNodeRole.Control });
         // The pressure chain goes from ADC to mV to the converted value. Only the final stage has
         // a unit, "MPa", and all three are raw Control-node values.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.PressureADC, tVariablesHandler, ThermalVariableConstants.PressureADC,
                             new DSCVariableAssociations(DSCSignalIds.PressureADC) { IsRaw = true, Node = MercuryNodeRole.Control });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.PressureMV, tVariablesHandler, ThermalVariableConstants.PressureMV,
                             new DSCVariableAssociations(DSCSignalIds.PressureMV) { IsRaw = true, Node = MercuryNodeRole.Control });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.Pressure, tVariablesHandler, ThermalVariableConstants.Pressure, "MPa",
                             new DSCVariableAssociations(DSCSignalIds.Pressure) { IsRaw = true, Node = MercuryNodeRole.Control });
         // Heat-flow phase is IsModulation, open to normal users and on the Control node, without
         // IsRaw.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowPhase, tVariablesHandler, ThermalVariableConstants.HeatFlowPhase,
                             new DSCVariableAssociations(DSCSignalIds.HeatFlowPhase) { NormalUserPermitted = true, Node = MercuryNodeRole.Control, IsModulation = true });
         // The HfPhase and QsPhase entries set Node to None explicitly along with IsModulation.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HfPhase, tVariablesHandler, ThermalVariableConstants.HfPhase,
                             new DSCVariableAssociations(DSCSignalIds.HfPhase) { Node = MercuryNodeRole.None, IsModulation = true });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.QsPhase, tVariablesHandler, ThermalVariableConstants.QsPhase,
                             new DSCVariableAssociations(DSCSignalIds.QsPhase) { Node = MercuryNodeRole.None, IsModulation = true });
         // The coin-cell T4 heat-flow entries, and their filter constant, close the list with the
         // no-unit overload and empty associations. Every property keeps its default.
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT4CoinCellTerm4, tVariablesHandler, ThermalVariableConstants.IdHeatFlowT4CoinCellTerm4,
            new DSCVariableAssociations(DSCSignalIds.HeatFlowT4CoinCellTerm4) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT4CoinCell, tVariablesHandler, ThermalVariableConstants.IdHeatFlowT4CoinCell,
            new DSCVariableAssociations(DSCSignalIds.HeatFlowT4CoinCell) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT4CoinCellUnc, tVariablesHandler, ThermalVariableConstants.IdHeatFlowT4CoinCellUnc,
            new DSCVariableAssociations(DSCSignalIds.HeatFlowT4CoinCellUnc) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.IdFilterConstHeatFlowT4CoinCellFilt, tVariablesHandler, ThermalVariableConstants.IdFilterConstHeatFlowT4CoinCellFilt,
            new DSCVariableAssociations(DSCSignalIds.IdFilterConstHeatFlowT4CoinCellFilt) { });
         tSignalsService.Add(MercuryInstrumentTypes.MercuryDSC, (int)DSCSignalIds.HeatFlowT4CoinCellFilt, tVariablesHandler, ThermalVariableConstants.IdHeatFlowT4CoinCellFilt,
            new DSCVariableAssociations(DSCSignalIds.HeatFlowT4CoinCellFilt) { });
      }
   }
}
