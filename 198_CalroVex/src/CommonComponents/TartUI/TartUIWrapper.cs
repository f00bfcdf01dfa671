/*
 * Connects the host application to one rheology or DMA instrument object, which the parameterized
 * constructor builds from a type and an IP address and registers for idle-time processing. The
 * host drives it through several pull-style contracts. Menu commands arrive in pairs:
 * tweakMenuItemImpl sets a command's enabled, visible and checked state, and handleCmdImpl carries
 * it out. GetUIRequest hands out the ribbon, status bar and options additions one at a time, and
 * the tool-window queries create or describe docked panels. Procedures are mapped to WPF editor
 * views, with DMA and non-DMA instruments following separate tables. Instrument errors and info
 * messages become numbered, resource-backed notifications, and a static camera panel and a lazily
 * built real-time panel provider are shared state that several members create, reuse and discard.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Divelements.SandRibbon;
using CalroVex.AppCommonContainer;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.Common.Analysis;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.TextImport;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.InstrumentAresG2.DataPump;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.CommonComponents.TartUI.Calibration;
using CalroVex.CommonComponents.TartUI.ControlPanels;
using CalroVex.CommonComponents.TartUI.DMACalibration;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Conditioning;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.MultiStep;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Oscillation.SingleStep;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.MultiStep;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.MultiStep.RateControl;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.MultiStep.Strain;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.MultiStep.Stress;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.SingleStep.RateControl;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.SingleStep.Strain;
using CalroVex.CommonComponents.TartUI.DMAProcedureViews.Transient.SingleStep.Stress;
using CalroVex.CommonComponents.TartUI.DMAProcedures;
using CalroVex.CommonComponents.TartUI.Forms;
using CalroVex.CommonComponents.TartUI.Panels;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.CommonComponents.TartUI.WpfNGDMA;
using CalroVex.CommonComponents.Variables;
using CalroVex.RibbonSupport;
using CalroVex.Utils;
using static CalroVex.Utils.MacroManager;
using CalroVex.TartUI.ARESWPFProcedureViews.Orthogonal;
using CalroVex.TartUI.ARESWPFProcedureViews.Oscillation;
using CalroVex.TartUI.ARESWPFProcedureViews.Other;
using CalroVex.TartUI.ARESWPFProcedureViews.Flow;
using CalroVex.TartUI.ARESWPFProcedureViews.Step;
using CalroVex.TartUI.ARESWPFProcedureViews.Conditioning;

namespace CalroVex.CommonComponents.TartUI
{
    /// <summary>
    /// Nearly every member reaches the instrument through the ares field, so only the parameterized
    /// constructor produces a usable object. Several members also cast ares to AresG2Instrument,
    /// which holds because the constructor always creates that type.
    /// </summary>
    public class TartUIWrapper : ITartUI, ITartInstrNotify, IToolWindowProvider, IImageProvider, ICmdConsumer, IARESG2InstrumentRealTimeUI, ICalibrationProvider, IInstrumentWpfFormScalarExtracter
    {
        /// <summary>
        /// Hidden form that owns the ribbon returned by RibbonAdditions. It is kept so that the
        /// second call to GetUIRequest after the ribbon has been handed out can close and dispose
        /// it.
        /// </summary>
        Form formWithRibbon = null;
        /// <summary>
        /// Queue of UI pieces waiting to be handed to the host. It is created on the first
        /// GetUIRequest call with only the ribbon in it, and nothing else is ever queued
        /// afterwards.
        /// </summary>
        List<object> uiRequestQue = null;
        private ImageList statBarImages = null;
        /// <summary>
        /// Status bar labels and panels created by StatusBarAdditions. An empty list is what lets
        /// StatusBarAdditions run, so once anything is added the bar is never built again for this
        /// wrapper.
        /// </summary>
        private readonly ArrayList statusBarItems = new ArrayList();
        /// <summary>
        /// The options page given to the host's options dialog. Being non-null stops
        /// OptionsDialogAdditions from adding a second page on later GetUIRequest calls.
        /// </summary>
        IOptionItem options = null;

        /// <summary>
        /// Offset added to raw instrument error numbers in Notify(int, EvtSeverity, ...). For
        /// example, instrument error 37 is reported as code 20037.
        /// </summary>
        public const int AresG2InstrErrorBase = 20000;
        /// <summary>
        /// Offset that toErrorCode adds to TartInstrError values, so enum value 12 becomes code
        /// 29012. Client codes stay below the info range at 29500 only while TartInstrError values
        /// stay under 500.
        /// </summary>
        public const int AresG2ClientErrorBase = 29000;
        /// <summary>
        /// Offset that InfoMsg adds to AresInfoMsg values. For example, message value 4 is reported
        /// as code 29504.
        /// </summary>
        public const int AresInfoMsgBase = 29500;

        /// <summary>
        /// Scheduler received from the host. Besides driving the instrument's idle handler, it is
        /// passed to every RealTimeVariablePanel this wrapper creates.
        /// </summary>
        private readonly IClientScheduler idleScheduler;

        private readonly IMainApp mainApp;
        readonly IAresCodeSynch synch;
        readonly IAresCalDocMgr calDocMgr;
        /// <summary>
        /// Set true only for an online instrument. QueryUpdate clears it on its first effective
        /// call, so the firmware check runs at most once per wrapper.
        /// </summary>
        bool requestEmbeddedUpdate = false;
        readonly ITartInstrument ares;
        /// <summary>
        /// Remembers the requested capture state while no camera panel exists. Whenever a camera
        /// panel is created later, a true value here switches its capture on.
        /// </summary>
        bool delayCaptureEnable = false;

	    /// <summary>
	    /// Separator used by parseScriptEvent to split an event message into its fields.
	    /// </summary>
	    readonly char[] evtSplits = {';'};

        /// <summary>
        /// Static, so one camera panel is shared by every TartUIWrapper in the process.
        /// ImageControlPanel, CameraForm and the capture members all read and replace this same
        /// field.
        /// </summary>
        private static CameraPanel _cameraPanel;

        /// <summary>
        /// Leaves the instrument, scheduler and main application unset. Members that dereference
        /// ares or mainApp therefore fail on an object built this way.
        /// </summary>
        public TartUIWrapper()
        {
        }

        /// <summary>
        /// Builds the instrument this UI wraps. An empty IP address gives the offline form of the
        /// instrument type; an online instrument is asked once for a firmware update (QueryUpdate).
        /// </summary>
        public TartUIWrapper(InstrumentType instrumentType, string ip, IPreferences prefs, IVariablesHandler variablesHandler, IClientScheduler idleScheduler)
        {
            mainApp = MainApp.App;
            this.idleScheduler = idleScheduler;
            VariablesHandler = variablesHandler;

            // An empty or null ip selects offline mode. That choice decides the instrument type,
            // whether a firmware update is queried, and which options page is added later.
            bool offline = string.IsNullOrEmpty(ip);
            TartInstrType tartType;
            // The host's InstrumentType is matched to TartInstrType by enum name. Any name with no
            // counterpart falls back to AresG2, so an unknown type still produces an instrument.
            if (!Enum.TryParse(instrumentType.ToString(), out tartType))
                tartType = TartInstrType.AresG2;
            // Each online type is followed by its offline form.
            if (offline && (tartType == TartInstrType.AresG2 || tartType == TartInstrType.RSAG2 || tartType == TartInstrType.NGDMA))
                tartType = tartType + 1;

            // The instrument gets a back reference to this wrapper through TartUI, so it can call
            // Notify, InfoMsg and HandleUISemaphore on it.
            AresG2Instrument inst = new AresG2Instrument(ip, prefs, tartType);
            inst.TartUI = this;
            ares = inst;
            // The code syncher and the calibration document manager both wrap the same instrument
            // instance. QueryUpdate reads the syncher's status, and the calibration commands open
            // documents through the manager.
            synch = new AresCodeSyncher(inst);
            calDocMgr = new AresCalDocMgr(inst);
            // Offline instruments never ask for a firmware update, because QueryUpdate returns at
            // once while this flag is false.
            requestEmbeddedUpdate = !offline;
            // The instrument's periodic work (real-time refresh, events, the end of a run) runs when the program is idle.
            idleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 1), ares.Application_Idle);
        }

        /// <summary>
        /// Non-DMA table of procedure editors. It switches first on the procedure type and then
        /// casts RampType to that type's own enum. Every view receives the procedure's main scalar
        /// bucket and the limits, and most also receive the instrument. Any combination without a
        /// case falls through to the final null.
        /// </summary>
        private object LoadXAMLFormFromProcedureForARES(IResultsDoc doc, IProcedure procedure , List<ILimitsPool> limits)
        {
            switch (procedure.ProcedureType)
            {
                // Transient procedures are read here with the orthogonal oscillation ramp enum, so
                // only its three temperature, frequency and strain values produce a view.
                case ProcedureType.Transient:
                    {
                        switch ((OrthogonalOscRampType)procedure.RampType)
                        {
                            case OrthogonalOscRampType.OSPTempRamp:
                                return new OSPTempRampView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OrthogonalOscRampType.OSPFreqSwp:
                                return new OSPFreqSwpView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OrthogonalOscRampType.OSPStrnSwp:
                                return new OSPStrnSwpView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                        }
                    }
                    // Reached only when the inner switch matched nothing; the method then returns
                    // null.
                    break;

                case ProcedureType.Oscillation:
                    {
                        switch ((OscillationRampType)procedure.RampType)
                        {
                            case OscillationRampType.Frequency:
                                // The trailing boolean arguments differ between views and are
                                // passed as written; changing them changes how each view is
                                // constructed.
                                return new OscillationFrequencyView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true, true);
                            case OscillationRampType.Amplitude:
                                return new OscillationAmplitudeView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true, true);
                            case OscillationRampType.TemperatureRamp:
                                return new CalroVex.TartUI.ARESWPFProcedureViews.Oscillation.OscillationTemperatureRampView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true);
                            case OscillationRampType.TemperatureSweep:
                                return new CalroVex.TartUI.ARESWPFProcedureViews.Oscillation.OscillationTemperatureSweepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true, true);
                            case OscillationRampType.Time:
                                return new OscillationTimeView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true, true);
                            case OscillationRampType.FastRamp:
                                return new OscillationFastRampView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true);
                            case OscillationRampType.Fatigue:
                                return new CalroVex.TartUI.ARESWPFProcedureViews.Oscillation.OscillationFatigueView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true, true);
                            case OscillationRampType.Multiwave:
                                return new OscillationMultiwaveView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true, true);

                        }

                    }
                    break;

                case ProcedureType.Flow:
                    {
                        switch ((FlowRampType)procedure.RampType)
                        {
                            case FlowRampType.Ramp:
                                return new FlowRampView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, false);

                            case FlowRampType.RampLoop:
                                return new FlowRampLoopView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true);

                            case FlowRampType.Sweep:
                                return new FlowSweepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case FlowRampType.PeakHold:
                                return new FlowPeakHoldView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case FlowRampType.TemperatureRamp:
                                return new FlowTemperatureRampView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                        }

                    }
                    break;

                case ProcedureType.Other:
                    {
                        switch ((OtherRampType)procedure.RampType)
                        {
                            case OtherRampType.Axial:
                                return new OtherAxial(doc, procedure.ScalarPool.MainBucket, limits, Instrument);



                            case OtherRampType.Extensional:
                                return new OtherExtensional(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OtherRampType.TMAForce:
                                return new OtherTemperatureRampIsoForce(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OtherRampType.TMAStrain:
                                return new OtherTemperatureRampIsoStrain(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OtherRampType.ArbitraryWave:
                                return new OtherArbitraryWave(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        }

                    }
                    break;

                case ProcedureType.Step:
                    {
                        switch ((StepRampType)procedure.RampType)
                        {
                            case StepRampType.Creep:
                                return new StepCreepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument,false);
                            
                            case StepRampType.StressGrowth:
                                return new StepStressGrowthView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                            
                            case StepRampType.StressRelaxation:
                                return new StepStressRelaxationView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                            
                            case StepRampType.RepeatedCreep:
                                return new StepRepeatedCreepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case StepRampType.ARESG2_STEPRAMPTYPE_ISOSTRESS:
                                return new StepCreepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true);

                            case StepRampType.SineStrain:
                                return new StepSineStrainView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

	                        default:
		                        break;
                        }

                    }
                    break;

                case ProcedureType.Conditioning:
                    {
                        switch ((ConditioningCntrlType)procedure.RampType)
                        {
                            case ConditioningCntrlType.StepRepeat:
                                return new ConditioningStepRepeat(doc, procedure.ScalarPool.MainBucket, limits);

                            case ConditioningCntrlType.UVCure:
                                return new ConditioningUVCure(doc, procedure.ScalarPool.MainBucket, limits);
                            
                            case ConditioningCntrlType.Dielectric:
                                return new ConditioningDielectric(doc, procedure.ScalarPool.MainBucket, limits);

                            case ConditioningCntrlType.HighVoltage:
                                return new ConditioningHighVoltage(doc, procedure.ScalarPool.MainBucket, limits);

                            case ConditioningCntrlType.Loading:
                                return new ConditioningLoading( doc, procedure.ScalarPool.MainBucket, limits ,Instrument);
                            
                            case ConditioningCntrlType.Sample:
                                return new ConditioningSample(doc, procedure.ScalarPool.MainBucket, limits);
                            
                            case ConditioningCntrlType.Options:
                                return new ConditioningOptions(doc, procedure.ScalarPool.MainBucket, limits);
                            
                            case ConditioningCntrlType.Transducer:
                                return new ConditioningTransducer(doc, procedure.ScalarPool.MainBucket, limits);
                            
                            case ConditioningCntrlType.Advanced:
                                return new ConditioningAdvanced(doc, procedure.ScalarPool.MainBucket, limits);
                            
                            case ConditioningCntrlType.ARESG2_CNDCNTRLTYPE_STRESS_CONTROL:
                                return new ConditioningStressControl(doc, procedure.ScalarPool.MainBucket, limits);

	                        default:
	                        break;
                        }

                    }
                    break;

                case ProcedureType.EndOfTest:
                    {
                        switch ((EndOfTestType)procedure.RampType)
                        {
                            case EndOfTestType.ARESG2_ENDTYPE_SIMPLE_STEP:
                                // An end-of-test procedure gets an editor only for the simple-step
                                // end type; any other end type returns null.
                                return new ConditioningEndOfTest(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        }

                    }
                    break;
            }
            // Null tells the caller that no editor exists for this procedure type and ramp type.
            return null;
        }

        /// <summary>
        /// DMA table of procedure editors. Unlike the non-DMA table, these views receive the whole
        /// procedure rather than only its main bucket, and any other procedure type yields null.
        /// </summary>
        private object LoadXAMLFormFromProcedureForDMA(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            switch (procedure.ProcedureType)
            {
                case ProcedureType.Oscillation:
                    return GetOscillationUI(doc, procedure, limits);
                    
                case ProcedureType.Conditioning:
                    return GetConditioningUI(doc, procedure, limits);
                    
                // All three transient procedure types go to one builder, which tells them apart by
                // ramp type alone.
                case ProcedureType.TRANSIENT_RATE:
                case ProcedureType.TRANSIENT_STEP_Dline:
                case ProcedureType.TRANSIENT_STEP_STRESS:
                    return GetDMATransientUI(doc, procedure, limits);
                    
                default:
                    return null;
            }
        }

        /// <summary>
        /// Multi-step and single-step ramp enums share one switch on the raw integer. Their values
        /// must therefore all be distinct, since C# rejects duplicate constant case labels. An
        /// unknown value returns null.
        /// </summary>
        private object GetOscillationUI(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            switch (procedure.RampType)
            {
                case (int)OscillationMultiRampTypes.FreqSweep: return new OscillationFrequencySweepView(doc, procedure, limits);
                case (int)OscillationMultiRampTypes.StrainSweep: return new OscillationStrainSweepView(doc, procedure, limits);
                case (int)OscillationMultiRampTypes.StressSweep: return new OscillationStressSweepView(doc, procedure, limits);
                case (int)OscillationMultiRampTypes.TempSweep: return new DMAProcedureViews.Oscillation.MultiStep.OscillationTemperatureSweepView(doc, procedure, limits);
                case (int)OscillationMultiRampTypes.TempRamp: return new DMAProcedureViews.Oscillation.MultiStep.OscillationTemperatureRampView(doc, procedure, limits);
                case (int)OscillationMultiRampTypes.TimeSweep: return new OscillationTimeSweepView(doc, procedure, limits);
                case (int)OscillationMultiRampTypes.TTS: return new OscillationTTSView(doc, procedure, limits);
                case (int)OscillationMultiRampTypes.Fatigue: return new DMAProcedureViews.Oscillation.MultiStep.OscillationFatigueView(doc, procedure, limits);
                case (int)OscillationMultiRampTypes.TTSRampMetric: return new OscillationTTSRampView(doc, procedure, limits);

                case (int)OscillationSingleRampTypes.FreqSweep: return new OscillationSingleFrequencySweepView(doc, procedure, limits);
                case (int)OscillationSingleRampTypes.StrainSweep: return new OscillationSingleStrainSweepView(doc, procedure, limits);
                case (int)OscillationSingleRampTypes.StressSweep: return new OscillationSingleStressSweepView(doc, procedure, limits);
                case (int)OscillationSingleRampTypes.TempSweep: return new OscillationSingleTemperatureSweepView(doc, procedure, limits);
                case (int)OscillationSingleRampTypes.TempRamp: return new OscillationSingleTemperatureRampView(doc, procedure, limits);
                case (int)OscillationSingleRampTypes.TimeSweep: return new OscillationSingleTimeSweepView(doc, procedure, limits);
                case (int)OscillationSingleRampTypes.TTS: return new OscillationSingleTTSView(doc, procedure, limits);
                case (int)OscillationSingleRampTypes.Fatigue: return new OscillationSingleFatigueView(doc, procedure, limits);
                case (int)OscillationSingleRampTypes.TTSRampMetric: return new OscillationSingleTTSRampView(doc, procedure, limits);
                case (int)OscillationSingleRampTypes.StrainSweepPulse : return new OscillationSingleRampMultiView( doc, procedure , limits );

                default: return null;
            }
        }

        /// <summary>
        /// Unlike the other builders, this one is typed as a WPF UserControl, so every conditioning
        /// view must derive from it.
        /// </summary>
        private System.Windows.Controls.UserControl GetConditioningUI(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            switch (procedure.RampType)
            {
                case (int)ConditioningControls.PreLoad: return new DMACondPreLoadView(doc, procedure, limits);
                case (int)ConditioningControls.Other: return new DMACondOtherView(doc, procedure, limits);
                case (int)ConditioningControls.Data: return new DMACondDataView(doc, procedure, limits);
                case (int)ConditioningControls.Repeat: return new DMACondRepeatView(doc, procedure, limits);
                case (int)ConditioningControls.Stress: return new DMACondStressView(doc, procedure, limits);
                case (int)ConditioningControls.Strain: return new DMACondStrainView(doc, procedure, limits);
                case (int)ConditioningControls.Temp: return new DMATemperatureView(doc, procedure, limits);
                case (int)ConditioningControls.Humidity: return new DMAHumidityView(doc, procedure, limits);
                case (int)ConditioningControls.GCA: return new DMACondGCAView(doc, procedure, limits);
                case (int)ConditioningControls.TareDisplacement:return new DMACondTareDisplacementView(doc, procedure, limits);
                
                default: return null;
            }
        }

        /// <summary>
        /// Stress, strain and rate variants, each in multi-step and single-step form, share one
        /// integer switch. All of these enum values must be distinct case labels, and an unmatched
        /// ramp type returns null.
        /// </summary>
        private object GetDMATransientUI(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            switch (procedure.RampType)
            {
                // MultiWave Stress
                case (int)TransientMultiStepRampTypes.TransientStepCreep: return new TransientStepCreepView(doc, procedure, limits);
                case (int)TransientMultiStepRampTypes.TransientStepCreepRecov: return new TransientStepCreepRecovView(doc, procedure, limits);
                case (int)TransientMultiStepRampTypes.TransientStepCreepTTS: return new TransientCreepTTSView(doc, procedure, limits);
                case (int)TransientMultiStepRampTypes.TransientStepIsoStress: return new TransientStepIsoStressView(doc, procedure, limits);
                // MultiWave Strain         
                case (int)TransientMultiStepRampTypes.TransientStepStressRelaxation: return new TransientStressRelaxationView(doc, procedure, limits);
                case (int)TransientMultiStepRampTypes.TransientStepStressRelaxationTTS: return new TransientStressRelaxationTTSView(doc, procedure, limits);
                case (int)TransientMultiStepRampTypes.TransientStepIso: return new TransientIsoStrainView(doc, procedure, limits);
                // SinlgeWave Strain
                case (int)TransientSingleStepRampTypes.StressRelax: return new TransientSingleStressRelaxationView(doc, procedure, limits);
                case (int)TransientSingleStepRampTypes.StressRelaxTTS: return new TransientSingleStressRelaxationTTSView(doc, procedure, limits);
                case (int)TransientSingleStepRampTypes.Iso: return new TransientSingleIsoStrainView(doc, procedure, limits);
                // SingleWave Stress        
                case (int)TransientSingleStepRampTypes.StepCreep: return new TransientSingleStepCreepView(doc, procedure, limits);
                case (int)TransientSingleStepRampTypes.StepCreepRecov: return new TransientSingleStepCreepRecovView(doc, procedure, limits);
                case (int)TransientSingleStepRampTypes.StepCreepTTS: return new TransientSingleCreepTTSView(doc, procedure, limits);
                case (int)TransientSingleStepRampTypes.IsoStress: return new TransientSingleStepIsoStressView(doc, procedure, limits);
                // Rate MutliWave       
                case (int)TransientMultiStepRampTypes.TransientStepRate: return new TransientRateStrainView(doc, procedure, limits);
                case (int)TransientMultiStepRampTypes.TransientStepStressRate: return new TransientRateStressView(doc, procedure, limits);
                // Rate SinlgeWave       
                case (int)TransientSingleStepRampTypes.Rate: return new TransientSingleRateStrainView(doc, procedure, limits);
                case (int)TransientSingleStepRampTypes.StressRate: return new TransientSingleRateStressView(doc, procedure, limits);
                default: return null;
            }
        }
   
        /// <summary>
        /// Entry point the host calls to refresh one menu item's state. An exception from the
        /// implementation is caught and reported at Debug level, which Notify shows as a dialog,
        /// and the method then returns false as if the command were unknown.
        /// </summary>
        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            try
            {
                return tweakMenuItemImpl(mi);
            }
            catch (Exception e)
            {
                // Names the failing command in the message, for example "Command: ZeroMotor
                // Message: ..." followed by the exception text.
                string msgStr = "Command: " + mi.MenuCmd + " Message: " + e.Message;
                Notify(NotificationLevel.Debug, 
                    TartInstrError.TartResourceId_GenericError, 
                    msgStr );
            }
            return false;
        }

        /// <summary>
        /// Tweak the menu items.
        ///  Note : This was autogenerated (from Model.Wizard)
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        
        bool tweakMenuItemImpl(MenuItemWrapper mi)
        {
            // Stays false for commands this wrapper does not recognise, so the host applies its
            // own handling to them.
            bool b = false;
            // The active document can be null when nothing is open; the cases that use it either
            // test for null or pass it on to a check.
            IAppDoc doc = (mainApp as IDocViewApp).ActiveDoc;
            AresG2Instrument inst = ares as AresG2Instrument;

            switch (mi.MenuCmd)
            {
                case "FileSetupExperiment": 
                    mi.Visible = mi.Enabled && !IsDMA;
                    Divelements.SandRibbon.Button li = mi.ContainedClass as Divelements.SandRibbon.Button;
                    mi.Enabled = Instrument != null && Instrument.CanCreateExperiments;
                    b = true;
                    break;

                case "FileSetupMultiStep": 
                    mi.Visible = mi.Enabled && IsDMA;
                    // The multi-step and single-step items are checked as opposites of the
                    // instrument's simple-step mode, so exactly one of them shows a check mark.
                    mi.Checked = !inst.IsSimpleStep;
                    mi.Enabled = Instrument != null && Instrument.CanCreateExperiments;
                    b = true;
                    break;

                case "FileSetupSingleStep": 
                    mi.Visible = mi.Enabled && IsDMA;
                    mi.Checked = inst.IsSimpleStep;
                    mi.Enabled = Instrument != null && Instrument.CanCreateExperiments;
                    b = true;
                    break;

                case "ControlStart": 
                    // Handled only for an online DMA instrument in manual mode. For every other
                    // case b stays false and the host decides the Start item's state.
                    if (ares.InstrumentType == InstrumentType.DMA && ares.IsOnline && inst.DMAControl.ManualFlag)
                    {
                        // These tests are for a "start from manual mode" command for the RSA-G2 DMA.
                        mi.Enabled = inst.DMAControl.EquilibrationSkipEnabled
                            && !inst.DMAControl.DMAManual.DirtyFlag     // DirtyFlag == manual override mode
                            && MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ExecuteExperimentsSetting);
                        b = true;
                    }
                    break;
                case "ControlHold": 
                    // Hold is visible only online, and is enabled only while a run is in progress,
                    // the instrument is not busy, and the script state allows pausing.
                    mi.Visible = ares.IsOnline;
                    if (ares.IsBusy)
                        mi.Enabled = false;
                    else if (ares.RunState == RunState.RUNNING)
                        mi.Enabled = ares.InstrScriptState.CanPause;
                    else
                        mi.Enabled = false;

                    b = true;
                    break;
                case "ControlResume": 
                    mi.Visible = ares.IsOnline;
                    if (ares.IsBusy)
                        mi.Enabled = false;
                    else if (ares.RunState == RunState.PAUSED)
                        mi.Enabled = true;
                    else
                        mi.Enabled = false;

                    b = true;
                    break;
                case "ResetInstrument":
                    // Reset is enabled in every run state except STOPPED.
                    mi.Enabled = !(ares.RunState == RunState.STOPPED);
                    b = true;
                    break;

                case "ZeroMotor": 
                    // Zeroing the motor needs an online, idle instrument that is the master
                    // connection.
                    mi.Enabled = ares.IsOnline && ares.RunState == RunState.IDLE && ares.IsMaster;
                    b = true;
                    break;

                case "GotoNext":
                    if (ares.InstrumentType == InstrumentType.DMA)
                    {
                        bool enabled = (Instrument.IsOnline && (ares as AresG2Instrument).DMAControl.EquilibrationSkipEnabled);
                        mi.Enabled = enabled;
                        if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSetting) ||
                            !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting))
                            mi.Enabled = false;
                        mi.Visible = enabled;
                    }
                    else if (ares.TransducerControl != null)
                    {
                        // For other instruments, the next step is available when not calibrating
                        // and either the script can skip or the transducer is waiting to proceed.
                        bool bAvailable = ((IRheologyInstrumentActivity)ares).Activity != RheologyInstrumentActivity.Calibrating &&
                                            (ares.InstrScriptState.CanSkip || ares.TransducerControl.XducerStatus == XDucerStatusDef.WAITING_TO_PROCEED);

                        if (!MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSetting) ||
                            !MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting))
                        {
                            mi.Enabled = false;
                        }
                        else
                        {
                            // Even with the right permissions, the command also needs user
                            // calibration rights and a cached jam-vector test result that is
                            // false.
                            mi.Enabled = bAvailable &&
                                    ares.CanUserCalibrate &&
                                    !ares.JamVector.CheckTestCached();
                        }
                    }
                    else
                    {
                        // Instruments that are neither DMA nor fitted with a transducer control
                        // never enable the command.
                        mi.Enabled = false;
                    }
                    b = true;
                    break;
                case "Override": 
                    // On DMA the Override item is hidden whenever it is disabled; other
                    // instruments keep it visible but greyed out.
                    mi.Enabled = ares.InstrScriptState.CanOverride && ares.CanUserCalibrate;
                    if( IsDMA ) mi.Visible = mi.Enabled;
                    b = true;
                    break;
                
                case "AbortAcq": 
                    mi.Enabled = (ares.RunState == RunState.RUNNING);
                    b = true;
                    break;
                case "IsePause":
                case "IseResume": 
                case "ViewMacros":
                    // Enabled only when the instrument's user level is numerically below
                    // LEVEL_NORMALCAL.
                    mi.Enabled = ares.UserLevel < UserLevels.LEVEL_NORMALCAL;
                    b = true;
                    break;
                case "CalibrateFilterResults":
		            // Each results-calibration command is enabled only with an open document that
		            // the matching AresCalFactory check accepts.
		            mi.Enabled = doc != null && AresCalFactory.CanDoFilterCalCalc( (ITartInstrument)Instrument, (IAppDoc)doc );
                    b = true;
                    break;
                case "CalibratePhaseResults":
		            mi.Enabled = doc != null && AresCalFactory.CanDoPhaseCalCalc( (ITartInstrument)Instrument, (IAppDoc)doc, false );
                    b = true;
                    break;
                case "CalibrateOSPPhaseResults":
                    mi.Enabled = doc != null && AresCalFactory.CanDoPhaseCalCalc( (ITartInstrument)Instrument, (IAppDoc)doc, true );
                    b = true;
                    break;
                case "CalibrateOSPForcePos":
                    mi.Enabled = doc != null && AresCalFactory.CanDoOspForcePosCal((ITartInstrument)Instrument, (IAppDoc)doc);
                    b = true;
                    break;
                case "AnalyzeDMAForcePosData":
                    mi.Enabled = doc != null && AresCalFactory.CanDoDMAForcePosCal( (ITartInstrument)Instrument, (IAppDoc)doc );
                    b = true;
                    break;
                case "AnalyzeDMAInertiaPhaseData":
                    mi.Enabled = doc != null && AresCalFactory.CanDoDMAInertiaPhaseCal((ITartInstrument)Instrument, (IAppDoc)doc);
                    b = true;
                    break;
                case "AnalyzeDMAEncoderCorrData":
                    mi.Enabled = doc != null && AresCalFactory.CanDoDMAEncoderCorrCalc((ITartInstrument)Instrument, (IAppDoc)doc);
                    b = true;
                    break;

                case "CalibrateADGainResults":
                    mi.Enabled = doc != null && AresCalFactory.CanDoADGainCalCalc( (ITartInstrument)Instrument, (IAppDoc)doc );
                    b = true;
                    break;
                case "CalibrateMagTempResults":
                    mi.Enabled = RsaMagTempForm.CanUseData((IAppDoc)doc);
                    b = true;
                    break;

                case "CalibrateLoadFile":
                    // Loading a calibration file from the menu is always disabled here, even
                    // though handleCmdImpl still has a case for it.
                    mi.Enabled = false;
                    b = true;
                    break;

                case "CalibrateSaveFile":
                case "CalibrateTqNormal":
                case "CalibratePhase":
                case "CalibrateMapping":
                case "CalibrateImpairments":
                case "CalibrateFilter":
                case "CalibrateADGain":
                case "CalibrateCompliance":
                case "CalibrateCommutation":
                case "CalibrateMotorTq":
                case "CalibrateRestore":
                case "CalibrateBathFriction":
                case "CalibrateTempOffset":
                case "CalibrateMagTemp":
                case "CalibrateRSADeflection":
                case "CalibrateAdvanced":
                case "AresToolExpansionCal":
                case "RSAToolMassCal":
                case "CalibrateDispOSP":
                case "CalibrateFilterOSP":
                    // All commands in this group share one rule. They start disabled, and the rule
                    // is checked only when the guardian allows calibration.
                    mi.Enabled = false;
                    if (MainApp.App.GuardianCanCalibrate)
                    {
                        // A connected instrument must be idle, not busy and open to user
                        // calibration. It must also be online and the master connection before the
                        // item is enabled.
                        if (Instrument.RunState == RunState.IDLE 
                                && !Instrument.IsBusy
                                && Instrument.CanUserCalibrate)
                        {
                            // Instrument is connected
                            if (Instrument.IsOnline && Instrument.IsMaster )
                            {
                                mi.Enabled =true;
                            }
                        }
                        else 		// It's canned data the user wants to mess with... 
                        {
                            // Reached whenever the idle-and-calibratable test fails. In that case
                            // the item is enabled only at the guest user level, regardless of the
                            // connection.
                            if( Instrument.UserLevel == UserLevels.LEVEL_GUEST )
                                mi.Enabled =true;
                        }
                    }
                    b = true;
                    break;
                case "InstrumentSetup":
                    // Instrument setup appears only for instruments that provide real-time data
                    // and allow service calibration, and it is enabled exactly when visible.
                    mi.Visible = Instrument is IRealTimeProvider && Instrument.CanServiceCalibrate;
                    mi.Enabled = mi.Visible;
                    b = true;
                    break;

                case "CalibrateDSP": 
                    // The DSP calibration item is always hidden and disabled, although
                    // handleCmdImpl still carries it out if it is invoked.
                    mi.Enabled = false;
                    mi.Visible = false;
                    b = true;
                    break;

                case "AresG2Config": 
                    mi.Enabled = false;
                    if( ! Instrument.IsBusy
                     && Instrument.IsOnline
                     && Instrument.IsMaster )
		                mi.Enabled = true;
                    b = true;
                    break;
                case "CreepPreTest":
                    mi.Enabled = false;
                    if(	! Instrument.IsBusy 
                    && Instrument.IsOnline 
                    && Instrument.IsMaster
                    && Instrument.CanUserCalibrate )
		                mi.Enabled = true;
                    b = true;
                    break;

                case "DataAppend": 
                    b = true;
                    break;

                case "StartManualOscillation":
                    // Start and End manual oscillation share the busy, running and online tests
                    // and differ only in the Recording activity. So at most one of the two is
                    // enabled at any time.
                    mi.Enabled = ! ares.IsBusy
                    && ! ares.IsRunning
                    && ares.IsOnline
                    && ! ( ( (IRheologyInstrumentActivity)ares ).Activity == RheologyInstrumentActivity.Recording );
                    b = true;
                    break;

                case "EndManualOscillation":
                    mi.Enabled = ! ares.IsBusy
                    && ! ares.IsRunning
                    && ares.IsOnline
                    && ( ( (IRheologyInstrumentActivity)ares ).Activity == RheologyInstrumentActivity.Recording );
                    b = true;
                    break;

                case "StartDMAManual":
                    // DMA manual can start only when the instrument can run, the active document
                    // is a results document that has not been run, and a DMA control exists.
                    if( ((ares.CanRun) && // The instrument could be run
                        (doc is IResultsDocEx) && // We have an active document
                        ((doc as IResultsDocEx).RunningState == RunningState.NotRun)) ) // That document has not been run
                        mi.Enabled = ((ares as AresG2Instrument).DMAControl != null);
                    else
                        mi.Enabled = false;

                    mi.Checked = isDMAManualFlag;
                    b = true;
                    break;

                case "EndDMAManual":
                    mi.Enabled = isDMAManualFlag;
                    b = true;
                    break;

                case "ToggleDMAManual":
                    // Toggle is always enabled while manual mode is on, so the user can leave it.
                    // Otherwise it needs the same not-yet-run document, an online idle instrument,
                    // and CanStartRun.
                    if (isDMAManualFlag)
                    {
                        mi.Enabled = true;
                    }
                    else if (!ares.CanStartRun)
                    {
                        mi.Enabled = false;
                    }
                    else if (((doc is IResultsDocEx) && 
                            ((doc as IResultsDocEx).RunningState == RunningState.NotRun)) &&
                            ((ares as AresG2Instrument).DMAControl != null) &&
                            !ares.IsRunning && ares.IsOnline)
                    {
                        mi.Enabled = true;
                    }
                    else
                    {
                        mi.Enabled = false;
                    }
                    mi.Checked = isDMAManualFlag;
                    b = true;
                    break;

                case "UpdateDMAManual":
                    mi.Visible = isDMAManualFlag;
                    // The Update item is enabled only when manual mode is on and the manual
                    // settings have been changed (DirtyFlag).
                    mi.Enabled = isDMAManualFlag ? ((AresG2Instrument)ares).DMAControl.DMAManual.DirtyFlag : false;
                    b = true;
                    break;

                case "ClampChange":
                    mi.Enabled = IsDMA && ares.IsOnline && !ares.IsRunning && ares.IsMaster;
                    b = true;
                    break;

                case "DMAInstrCalPanel":
                case "InstrumentCalPanel":
                    mi.Enabled = IsDMA && ares.IsOnline && ares.IsMaster;
                    b = true;
                    break;

                case "ViewDSPLog":
                case "ViewTDBSave":
                    {
                        // Both log commands share this logic and differ only in which options
                        // scalar they look for.
                        Guid scalarId = (mi.MenuCmd == "ViewDSPLog") ? InstrumentAres.TartScalarIds.OptionDSPCmdLog : InstrumentAres.TartScalarIds.OptionTDBSave;

                        mi.Enabled = false;
                        IResultsDoc resDoc = doc as IResultsDoc;
                        if (resDoc != null)
                        {
                            // Enabled only when the document's options exist, the results were
                            // actually run, and the options hold the chosen scalar.
                            if ((resDoc.Options != null) &&
                                ((resDoc.Results as IResultsFileEx).InferredRunningState == RunningState.Run))
                                if (resDoc.Options.ScalarPool.MainBucket.Contains(scalarId))
                                    mi.Enabled = true;
                        }
                        b = true;
                    }
                    break;

                case "DMAClampWiz":
                    mi.Enabled = IsDMA && !ares.IsRunning && ares.IsMaster &&
                                 MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSetting);
                    b = true;
                    break;

                case "GeometryNew":
                    mi.Enabled = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSetting);
                    mi.Visible = mi.Enabled;
                    b = true;
                    break;

                case "DMAClampTester":
                    mi.Enabled = Instrument.UserLevel == UserLevels.LEVEL_GUEST;
                    mi.Visible = mi.Enabled;
                    b = true;
                    break;

                case "ShowDmaReboot":
                    {
                        bool showReboot = false;
                        // Reboot is offered only for an online DMA whose encoder calibration state
                        // is non-zero and whose DMA reports ready.
                        if (ares.InstrumentType == InstrumentType.DMA && Instrument.IsOnline &&
                            (ares as AresG2Instrument).DMAControl.DMAEncoderCalState != 0 &&
                            (ares as AresG2Instrument).DMAControl.IsDMAReady)
                            showReboot = true;
                        mi.Visible = showReboot;
                        mi.Enabled = showReboot;
                        b = true;
                    }
                    break;

                case "DoSkip":
                    // Without both the modify-running-method and modify-procedures permissions,
                    // Skip is hidden as well as disabled.
                    if (MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSetting) &&
                        MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting))
                    {
                        IDMAControl dmaControl = (ares as AresG2Instrument).DMAControl;
                        bool canSkip = ares.InstrumentType == InstrumentType.DMA && Instrument.IsOnline &&
                                       dmaControl.EquilibrationSkipEnabled && !dmaControl.ManualFlag;
                        mi.Enabled = canSkip;
                        mi.Visible = canSkip;
                    }
                    else
                    {
                        mi.Enabled = false;
                        mi.Visible = false;
                    }
                    b = true;
                    break;

                case "RunISEScript":
                    // The script item is always visible; only its enabled state depends on the
                    // launcher.
                    mi.Enabled = ISEScriptLauncher.CanRunScript();
                    mi.Visible = true;
                    b = true;
                    break;

                case "DownloadData":
                    // Download is visible whenever the instrument is online, but enabled only when
                    // the last-test handler reports that a transfer is possible.
                    mi.Enabled = LastTestHandler.CanTransfer(ares);
                    mi.Visible = ares.IsOnline;
                    b = true;
                    break;

                case "FileSetupExpress":
                case "FileSetupUnlimitied":
                case "ToggleXamlTaf":
                    // These three commands are hidden only for non-AresG2 types. For AresG2, b
                    // stays false so the host keeps control of them.
                    if (ares.InstrumentType != InstrumentType.AresG2)
                    {
                        b = true;
                        mi.Enabled = false;
                        mi.Visible = false;
                    }
                    break;
		
                default:
                    // Unrecognised commands return false so the host handles them.
                    b = false;
                break;
            }
            return b;
        }

        /// <summary>
        /// False when no DMA control exists, which lets non-DMA instruments use the manual-mode
        /// checks without a null reference.
        /// </summary>
        private bool isDMAManualFlag
        {
            get
            {
                return ((ares as AresG2Instrument).DMAControl != null) &&
                     (ares as AresG2Instrument).DMAControl.ManualFlag;
            }
        }

        /// <summary>
        /// Sends the FileSetupExperiment command through the host only when the host's current
        /// context is not already "Experiments".
        /// </summary>
        public void SetUpExperimentsIfNecessary()
        {
            if (!CurrentContextIsExperiments)
                SendFileSetupExperimentCommand();
        }

        private bool CurrentContextIsExperiments
        {
            get { return ((MainApp.App as IDocViewApp).CurrentContext == "Experiments"); }
        }

        private bool SendFileSetupExperimentCommand()
        {
            // Routes the command through the host's own handler rather than this wrapper's, so
            // that the host switches its context.
            return (MainApp.App as ICmdConsumer).HandleCmd(new MenuItemWrapper("FileSetupExperiment"));
        }
      
        /// <summary>
        /// The string form of a command is never handled here; false leaves it to the host.
        /// </summary>
        public bool HandleCmd(string command, string opt)
        {
            return false;
        }

        /// <summary>
        /// Entry point the host calls to carry out a menu command. Exceptions are caught and
        /// reported at Debug level, shown as a dialog, and then false is returned.
        /// </summary>
        public bool HandleCmd(MenuItemWrapper mi)
        {
            try
            {
                return handleCmdImpl(mi);
            }
            catch (Exception e)
            {
                string msgStr = "Command: " + mi.MenuCmd + " Message: " + e.Message;
                Notify(NotificationLevel.Debug, 
                    TartInstrError.TartResourceId_GenericError1, 
                    msgStr );
            }
            return false;
        }
        /// <summary>
        /// Handle the menu commands
        /// (Note: This was autogenerated (from Model.Wizard))
        /// </summary>
        /// <param name="mi"></param>
        /// <returns></returns>
        public bool handleCmdImpl(MenuItemWrapper mi)
        {
            // Returns false when no instrument was built, so the host handles every command
            // itself.
            if (ares == null ) return false;
            AresG2Instrument inst = ares as AresG2Instrument;
            IAppDoc doc = (mainApp as IDocViewApp).ActiveDoc;
            // Starts as true, so every matched case reports the command as handled unless it
            // clears b itself, as ControlStart does.
            bool b = true;

            switch (mi.MenuCmd)
            {
                case "FileSetupMultiStep":
                    // Acts only when the mode actually changes; otherwise it just makes sure the
                    // Experiments context is active.
                    if (inst.IsSimpleStep)
                    {
                        inst.SetSimpleStepMode(false);
                        SetUpExperimentsIfNecessary();
                        SendFileSetupExperimentCommand();
                        setSimpleMultiStepFromView((MainApp.App as IDocViewApp).ActiveDoc);
                    }
                    else
                    {
                        SetUpExperimentsIfNecessary();
                    }
                    break;

                case "FileSetupSingleStep": 
                    if (!inst.IsSimpleStep)
                    {
                        inst.SetSimpleStepMode(true);
                        SetUpExperimentsIfNecessary();
                        SendFileSetupExperimentCommand();
                        setSimpleMultiStepFromView((MainApp.App as IDocViewApp).ActiveDoc);
                    }
                    else
                    {
                        SetUpExperimentsIfNecessary();
                    }
                    break;

                case "ControlStart":
                    // Handled only when a DMA in manual mode has not yet started its measurement.
                    // Otherwise false lets the host run its normal start.
                    if ((ares.InstrumentType == InstrumentType.DMA) && (inst.DMAControl.ManualFlag) &&
                        !inst.DMAControl.DMAManual.MeasureOscStartFlag)
                    {
                        inst.DMAControl.DMAManual.TransitionMeasureToStart();
                    }
                    else
                    {
                        b = false;
                    }
                    break;

                case "ControlHold":
                    // Hold toggles the run state: a paused test resumes, a running test pauses,
                    // and any other state does nothing.
                    if (ares.RunState == RunState.PAUSED)
                        ares.ResumeTest();
                    else if (ares.RunState == RunState.RUNNING)
                        ares.PauseTest();
                    break;

                case "ResetInstrument":
                    ares.Reset();
                    break;

                case "GotoNext":
                    // DMA instruments skip equilibration through their DMA control; all other
                    // instruments advance with GoToNext.
                    if ((ares as AresG2Instrument).DMAControl != null)
                        (ares as AresG2Instrument).DMAControl.DoEquilibrationSkip();
                    else
                        ares.GoToNext();
                    break;

                case "Override":
                    try
                    {
                        // Failures here are traced and reported, then the command still counts as
                        // handled.
                        ares.Override();
                    }
                    catch (System.Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine("MenuCmdList.Override exception:" + ex.Message);
                        Notify(NotificationLevel.Debug,
                            TartInstrError.TartResourceId_GenericError1,
                            "Command: " + mi.MenuCmd + " Message: " + ex.Message);
                    }
                    break;

                case "ControlResume": ares.ResumeTest(); break;
                case "AbortAcq": inst.EndAcq(); break;
                case "IsePause": MacroMgr.Foo(); break;
                case "IseResume": MacroMgr.Bar(); break;
                case "ViewMacros": break;
                case "ZeroMotor": inst.MotorControl.DoCmd(MotorControlCmd.RSET_POSN); break;
                case "CreepPreTest": CreepPreTestForm.DoCreepPretest(Instrument, doc); break;

                // These calibration commands open a calibration document of the given CalTypes
                // kind through the document manager rather than running a calculation.
                case "AresToolExpansionCal": CalDocMgr.ShowDocument((int)CalTypes.THERMAL_EXPAN); break;
                case "RSAToolMassCal": CalDocMgr.ShowDocument((int)CalTypes.RSA_TOOL_INERTIA); break;

                case "CalibratePhaseResults":
			        AresCalFactory.DoPhaseCalCalc( mainApp.MainForm, Instrument, doc );
                    break;

                case "CalibrateOSPForcePos":
                    AresCalFactory.DoOspForcePosCal(Instrument, doc);
                    break;

                case "AnalyzeDMAForcePosData":
                    AresCalFactory.DoDMAForcePosAnalysis( Instrument, doc );
                    break;

                case "AnalyzeDMAInertiaPhaseData":
                    AresCalFactory.DoDMAInertiaPhaseCal(Instrument, doc);
                    break;

                case "AnalyzeDMAEncoderCorrData":
                    AresCalFactory.DoDMAEncoderCorrCalc(mainApp.MainForm, Instrument, doc);
                    break;

                case "CalibrateOSPPhaseResults":
                    AresCalFactory.DoOSPPhaseCalCalc( mainApp.MainForm, Instrument, doc );
                    break;

                case "CalibrateFilterResults":
			        AresCalFactory.DoFilterCalCalc( mainApp.MainForm, Instrument, doc );
                    break;

                case "CalibrateADGainResults":
			        AresCalFactory.DoADGainCalCalc( mainApp.MainForm, Instrument, doc );
                    break;

                case "CalibratePhase":        
                    AresCalFactory.DoSteelCal( mainApp.MainForm, inst );
                    break;

                case "CalibrateFilter": 
			        AresCalFactory.DoFilterCal( mainApp.MainForm, inst );
                    break;

                case "CalibrateADGain": 
			        AresCalFactory.DoADGainCal( mainApp.MainForm, inst );
                    break;

                case "CalibrateMagTemp":
                    AresCalFactory.DoMagTempCal(mainApp.MainForm, inst);
                    break;

                case "CalibrateRSADeflection":
                    AresCalFactory.DoRSADeflectionCal(mainApp.MainForm, inst);
                    break;
                case "CalibrateMagTempResults":
			        RsaMagTempForm.DoRsaMagTempForm(mainApp.MainForm, inst, doc);
                    break;

                case "CalibrateCommutation":
                    (mainApp as IToolWindowHost).ToggleToolWindowViewState(CommutationCalPanel.KeyStr);
                    break;
                    
                case "CalibrateTqNormal":
                    // Picks the inertia calibration document for ARES, DMA or, for every other
                    // instrument, RSA.
                    CalDocMgr.ShowDocument( IsAres ? (int)CalTypes.ARES_INERTIA : (IsDMA ? (int)CalTypes.DMA_INERTIA : (int)CalTypes.RSA_INERTIA));
                    break;
                
                case "CalibrateLoadFile":
                    AresCalFactory.LoadAresCalFile(Instrument);
                    break;
                
                case "CalibrateSaveFile":
                    AresCalFactory.SaveAresCalFile(Instrument);
                    break;

                case "CalibrateMapping":      
                    AresCalFactory.DoMotorMap( mainApp.MainForm, inst );
                    break;

                case "CalibrateImpairments":  
                    AresCalFactory.DoImpairments( mainApp.MainForm, inst );
                    break;

                case "CalibrateDSP":          
                    AresCalFactory.DoDSPCal( mainApp.MainForm, inst );
                    break;

                case "CalibrateRestore":    
                    AresCalFactory.DoUndoCalMode( mainApp.MainForm, inst );
                    break;

                case "CalibrateMotorTq":      
                    AresCalFactory.DoMotorTqCal( mainApp.MainForm, inst );
                    break;

                case "CalibrateCompliance":
                    // Only these two instrument types have a compliance calibration. Any other
                    // type does nothing here but still counts as handled.
                    if( Instrument.InstrType == TartInstrType.ARES_ND_G2)
                        AresCalFactory.DoAresXdCompliance( mainApp.MainForm, inst );
                    else if( Instrument.InstrType == TartInstrType.RSA_G2 )
                        AresCalFactory.DoRSACompliance( mainApp.MainForm, inst );
                    break;

                case "CalibrateBathFriction": 
                    AresCalFactory.DoAresBathFriction( mainApp.MainForm, inst );
                    break;
                
                case "CalibrateTempOffset": 
                    AresCalFactory.DoTempOffset( mainApp.MainForm, inst );
                    break;
                
                case "InstrumentSetup":
                    (mainApp as IToolWindowHost).ToggleToolWindowViewState(ControlScalarView.KeyStr);
                    break;

                case "DataAppend": 
                    ZoneDefAppendForm.DoForm(Instrument);
                    break;

                case "ViewDSPLog":
                case "ViewTDBSave":

                    // The chosen scalar's string value is written to a new temporary file, and
                    // Notepad is launched on that file. Nothing is opened if the document has no
                    // options interface, lacks the scalar, or the string is null.
                    Guid scalarId = (mi.MenuCmd == "ViewDSPLog") ? InstrumentAres.TartScalarIds.OptionDSPCmdLog : InstrumentAres.TartScalarIds.OptionTDBSave;

                    mi.Enabled = true;
                    IHasOptions resDoc = doc as IHasOptions;
                    if (resDoc != null)
                    {
                        if (resDoc.Options.ScalarPool.MainBucket.Contains(scalarId))
                        {
                            string msgStr = ((SuperValue)resDoc.Options.ScalarPool.MainBucket[scalarId]).GetString();
                            if (msgStr != null)
                            {
                                Process process = new Process();                            
                                string outputFile = Path.GetTempFileName();
                                using (StreamWriter sw = new StreamWriter(outputFile))
                                {
                                    sw.WriteLine(msgStr);
                                    sw.Close();
                                }
                                process.StartInfo.FileName = "notepad.exe";
                                process.StartInfo.Arguments = outputFile;
                                process.Start();
                            }
                        }
                    }

                    break;

                case "SetOrientationAngle":
                    // The command returns a value instead of acting: the current motor position is
                    // written into Parameter with five decimals, so 12.3 becomes "12.30000".
                    mi.Parameter = inst.MotorControl.CurrPos.ToString("F5");
                    b = true;
                    break;

                case "DMAClampWiz":
                case "GeometryNew":
                    {
                        // Both commands create a new clamp with the instrument seen as an
                        // IInstrumentGeometry.
                        IInstrumentGeometry iiGeo = ares as IInstrumentGeometry;
                        ClampManager.CreateNewClamp(iiGeo);
                        break;
                    }

                case "DMAClampTester":
                {
                    DMAClampTester tClampTester = new DMAClampTester( ares );
                    tClampTester.TestClamps();
                    break;
                }

            case "DoSkip":
                (ares as AresG2Instrument).DMAControl.DoEquilibrationSkip();
                break;

            case "RunISEScript":
                ISEScriptLauncher.RunScriptFile();
                break;

            case "StartDMAManual":
                (ares as AresG2Instrument).DMAControl.DoCmd(DMAControlCmd.INVOKE_DMA_MANUAL);
                break;

            case "EndDMAManual":
                (ares as AresG2Instrument).DMAControl.DoCmd(DMAControlCmd.CLOSE_DMA_MANUAL);
                break;

            case "ToggleDMAManual":
                {
                    // Chooses the opposite of the current manual state, so the same command opens
                    // manual mode when it is closed and closes it when it is open.
                    DMAControlCmd cmd = (ares as AresG2Instrument).DMAControl.ManualFlag ?
                                            DMAControlCmd.CLOSE_DMA_MANUAL : DMAControlCmd.INVOKE_DMA_MANUAL;
                    (ares as AresG2Instrument).DMAControl.DoCmd(cmd);
                    break;
                }

            case "UpdateDMAManual":
                (ares as AresG2Instrument).DMAControl.DoCmd(DMAControlCmd.UPDATE_DURING_MANUAL);
                break;

            case "ClampChange": 
                CalDocMgr.ShowDocument((int)CalTypes.DMA_GEOMETRY); 
                break;

            case "InstrumentCalPanel":
                CalDocMgr.ShowDocument((int)CalTypes.RSAG2CAL);
                break;

            case "DMAInstrCalPanel":
                CalDocMgr.ShowDocument((int)CalTypes.DMAG2CAL);
                break;

            case "ShowDmaReboot":
                DMAEncoderCheckForm.ShowDmaReboot(ares);
                break;

            case "DownloadData":
                LastTestHandler.TransferData(ares);
                break;

            case "ToggleProcedureMode":
                {
                    // Only the exact parameter "e" selects simple-step mode; an empty or any other
                    // parameter selects multi-step mode.
                    bool isSimpleStep = (!string.IsNullOrEmpty(mi.Parameter) && mi.Parameter == "e");
                    inst.SetSimpleStepMode(isSimpleStep);
                    return true;
                }

            case "ToSimpleStep":
                // An empty parameter makes the command do nothing, but it is still reported as
                // handled.
                if (!string.IsNullOrEmpty(mi.Parameter))
                    SwapProc.ToSimpleStep(mi.Parameter);
                break;

            case "FromSimpleStep":
                if (!string.IsNullOrEmpty(mi.Parameter))
                    SwapProc.FromSimpleStep(mi.Parameter);
                break;

            default:
            
                // Unknown commands return false so the host can handle them.
                b = false;
		        break;
            }
	        return b;
        }
		
  
        /// <summary>
        /// provide ribbon support
        /// </summary>
        public object RibbonAdditions
        {
            get
            {
                Divelements.SandRibbon.Ribbon rv;

                // DMA types use their own ribbon form; every other type uses the shared form and
                // takes the ARES or RSA ribbon from it.
                if( Instrument.InstrType == TartInstrType.RSA_G2_DMA 
                 || Instrument.InstrType == TartInstrType.ARES_G2_DMA )
                {
                    RibbonFormDDMA thisForm = new RibbonFormDDMA();
                    thisForm.Opacity = 0; //force the loading of the dimensions of the ribbon for DMA850/RSAG2
                    // Showing and hiding leaves the form alive. It is stored in formWithRibbon
                    // because the returned ribbon remains a child of it until GetUIRequest
                    // disposes the form.
                    thisForm.Show();
                    thisForm.Hide();
                    rv = thisForm.ribbonDMA;
                    formWithRibbon = thisForm;
                }
                else
                {
                    RibbonForm thisForm = new RibbonForm();
                    thisForm.Opacity = 0; //force the loading of the dimensions of the ribbon
                    thisForm.Show();
                    thisForm.Hide();

                    if( Instrument.InstrType == TartInstrType.ARES_ND_G2 ||
                        Instrument.InstrType == TartInstrType.ARES_G2_FT )
                        rv = thisForm.ribbonARESG2;
                    else
                        rv = thisForm.ribbonRSAG2;
                    formWithRibbon = thisForm;
                }

                // to control ribbon visibility for various user levels (indpendent of the guardian).
                if (rv != null)
                {
                    // Tab and chunk visibility depends on user level and is separate from guardian
                    // permissions. Add or remove is used depending on the current contents, so
                    // repeated calls leave the ribbon in the same state.
                    RibbonTab t = SandRibbonUtilities.FindTab(rv, "ribbonTabEngineering");
                    RibbonTab ribInstrTab = SandRibbonUtilities.FindTab(rv, "InstrumentTab");
                    RibbonChunk ribAdvancedChunk = SandRibbonUtilities.FindChunk(rv, "advancedChunk");
                    // A lower user level number means more is shown. The engineering tab needs
                    // LEVEL_NORMALCAL or below, and the advanced chunk needs SERVICE or below.
                    bool bVisible = (ares.UserLevel <= UserLevels.LEVEL_NORMALCAL);
                    bool advancedVis = (ares.UserLevel <= UserLevels.SERVICE);
                    if (!bVisible && rv.Tabs.Contains(t))
                        rv.Tabs.Remove(t);
                    else if (bVisible && !rv.Tabs.Contains(t))
                        rv.Tabs.Add(t);

                    if (!advancedVis && ribInstrTab.Chunks.Contains(ribAdvancedChunk))
                        ribInstrTab.Chunks.Remove(ribAdvancedChunk);
                    else if (advancedVis && !ribInstrTab.Chunks.Contains(ribAdvancedChunk))
                        ribInstrTab.Chunks.Add(ribAdvancedChunk);
                }
                return rv;
            }
        }

        /// <summary>
        /// A connection function ... request the host for a chunk of 
        /// UI for it, and the host responds back with the next chunk
        /// </summary>
        /// <returns></returns>
        public object GetUIRequest()
        {
            // The host calls this repeatedly and receives one queued piece per call, with null
            // meaning nothing is left. On the first call the ribbon is returned. On the second
            // call the queue is empty, so the ribbon's form is disposed and null is returned.
            object someObject = null;
            //list of things we want to add...assumes that array only grows, but doesn't shrink...
            OptionsDialogAdditions();
            {
                // The ribbon is built only when the queue is first created. RibbonAdditions makes
                // a new form on every read, so it must not be queued twice.
                if (uiRequestQue == null)
                {
                    uiRequestQue = new List<Object>();
                    uiRequestQue.Add(RibbonAdditions);
                }
                StatusBarAdditions();
                // Every call ticks each status panel, so the host's polling of this method also
                // refreshes the panel contents.
                for (int i = 0; i < statusBarItems.Count; i++)
                {
                    object o = statusBarItems[i];
                    if (o is AresG2StatPanelBase)
                        (o as AresG2StatPanelBase).Tick();
                }
            }
       
            // Reached once the ribbon has been handed out. The host is expected to have taken the
            // ribbon by now, so the hidden form that created it can go.
            if (uiRequestQue.Count == 0 && formWithRibbon!=null)
            {
                //scorched earth policy...close the form with the ribbon on it, and dispose of it... 
                formWithRibbon.Close();
                formWithRibbon.Dispose();
                formWithRibbon = null;
            }
           
            if (uiRequestQue.Count > 0)
            {
                someObject = uiRequestQue[0];
                uiRequestQue.RemoveAt(0);				
            }

            return someObject;
        }

        /// <summary>
        /// add instrument options to the options dialog...
        /// </summary>
        public void OptionsDialogAdditions()
        {	
            // Adds the page at most once and only when the host accepts option items. An online
            // instrument gets the full options page and an offline one gets the offline page.
            IOptionsHost opt = mainApp as IOptionsHost;
            if (opt != null && options == null )
            {
                if( ares.IsOnline )
                    options = new AresG2Options( ares as AresG2Instrument );
                else
                    options = new AresG2OfflineOptions( ares as AresG2Instrument );
                opt.AddOptionItem( options );
            }
            
        }

        /// <summary>
        /// add status bar information....
        /// </summary>
        public void StatusBarAdditions()
        {	
            IStatusBarHost st = mainApp as IStatusBarHost;
            // Runs only when nothing has been added yet. Offline instruments get just the Ready
            // label, and if that label also fails to be created the method tries again on the next
            // call.
            if (st != null && statusBarItems.Count == 0 )                                           // handle it like this, because the added status bar items need to be around for a while...
            {
                // The plain Ready label goes into the list as a generic status bar item, so the
                // loop at the end places it on the left.
                IStatusBarLabel lovedLabel = ((IStatusBarHost)mainApp).CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel;
                if( lovedLabel != null)
                {
                    lovedLabel.Text = CommonComponents.TartUI.Properties.Resources.TartUIWrapper_StatusBarAdditions_Ready_;
                    statusBarItems.Add( lovedLabel );
                }

                if( statBarImages == null )
                {
                    statBarImages = new ImageList();
                    statBarImages.ColorDepth = ColorDepth.Depth32Bit;
                    // Icons are read from embedded resources with this prefix and a ".ico" suffix.
                    // A missing one is traced and skipped, which shifts the positions of the icons
                    // after it in the list.
                    string[] imageResources = { "clock", "instrument", "error", "question", "warning", "disk_blue_information",
                     "disk_blue_error", "gear_run", "gear_pause", "gear_stop", "thermometer",
                    "red","green","yellow","blue","white"};
                    foreach( string s in imageResources )
                    {
                        //get a resource stream from the assembly...
                        Stream st3 = Assembly.GetExecutingAssembly().GetManifestResourceStream( "CalroVex.Rheology.ARES.TartUI.Resources." + s + ".ico" );
                        //import it from the resource stream
                        if(  st3 != null )
                            statBarImages.Images.Add( new Bitmap( st3 ) );
                        else
                            Trace.WriteLine( "Missing resource: " + s );
                    }

                }
                var inst = ares;
                var online = inst.IsOnline;
                if (online && (IsAres || IsRSA) )
                {
                    statusBarItems.Add( new ClientIDPanel( ares.UserLevel, st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel ) );
                    statusBarItems.Add( new ClockStatPanel(st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel ) );
                    statusBarItems.Add( new InstrStatPanel( st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel ) );
                    statusBarItems.Add( new ActiveOptPanel( st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel ) );
                    statusBarItems.Add( new XducerPanel( st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel ) );
                    statusBarItems.Add( new ZoneCountPanel( st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel ,StatPanelImage.Invalid ) );
                    statusBarItems.Add( new PointCountPanel( st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel,StatPanelImage.Invalid  ) );
                    statusBarItems.Add( new TempStatPanel(ares.UserLevel, st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel ) );
                    statusBarItems.Add( new AcqOpPanel( st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel ) );
                    statusBarItems.Add( new MotOpPanel( st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel ) );
                    statusBarItems.Add(new GapOpPanel(st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel ) );
                }
                else if( online && IsDMA )
                {
                    statusBarItems.Add(new ClockStatPanel(st.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel));
                    statusBarItems.Add(new AirBearingPanel(st.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel));
                    statusBarItems.Add(new FrameTempPanel(st.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel));
                    statusBarItems.Add(new FurnacePanel( st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel ) );
                    statusBarItems.Add(new GCAPanel(st.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel));
                    statusBarItems.Add(new DMAInstrStatPanel(st.CreateNewStatusBarItem(StatusBarItem.Label) as IStatusBarLabel));
                    statusBarItems.Add(new ZoneCountPanel( st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel, StatPanelImage.NoImage  ) );
                    statusBarItems.Add(new PointCountPanel( st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel, StatPanelImage.NoImage  ) );
                    statusBarItems.Add(new DMAMotorPanel( st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel ) );
                    statusBarItems.Add(new EquilTimePanel(st.CreateNewStatusBarItem( StatusBarItem.Label ) as IStatusBarLabel));

                }

                // Instrument panels are given the instrument and the shared icon list and are
                // placed on the right; any other status item goes on the left.
                for (int i = 0; i < statusBarItems.Count; i++)
                {
                    object o = statusBarItems[i];
                    if( o is AresG2StatPanelBase)
                    {
                        (o as AresG2StatPanelBase).Instrument = ares;
                        (o as AresG2StatPanelBase).Images = statBarImages;
                        ((IStatusBarItem)(o as AresG2StatPanelBase).TheLabel).Add( StatusBarPosition.Right );
                    }
                    else if( o is IStatusBarItem)
                    {
                        (o as IStatusBarItem).Add( StatusBarPosition.Left );
                    }
       
                }

            }
        }

        public IWpfFormScalarExtracter GetScalarExtracter(CalroVex.CommonComponents.General.ScalarPool scalars, IVariablesHandler variablesHandler)
        {
            // DMA instruments use the simple-step extracter; all other instruments use the general
            // WPF one.
            if (IsDMA)
            {
                return new SimpleStepFormScalarExtracter(scalars, variablesHandler);
            }

            //fallback to the old implementation
            return new WpfFormScalarExtracter(scalars, variablesHandler);
        }



        private void setSimpleMultiStepFromView(IAppDoc doc)
        {
            bool bIsMultiStep = false;
            // The result is true when any view of the active document is a SimpleMultiStep view.
            // It is passed to SetSimpleStepMode as written, and the document must be an
            // IViewableDoc for the cast to succeed.
            foreach (IAppViewSettings view in ((IViewableDoc)doc).Views)
            {
                AppViewType appViewType = (AppViewType)view.Type;
                if (appViewType == AppViewType.AppView_SimpleMultiStep)
                    bIsMultiStep = true;
            }
            AresG2Instrument inst = ares as AresG2Instrument;
            inst.SetSimpleStepMode(bIsMultiStep);
        }

        public string InstrumentName
        {
            // DMA instruments report a fixed name; all others use the instrument's own type name.
            // The name prefixes every notification text built in this class.
            get { return  ((Instrument.InstrumentType == InstrumentType.DMA) ? "DMA850" : Instrument.InstrumentTypeName); }
        }


        public IAresCodeSynch Synch
        {
            get { return synch; }
        }
        public IAresCalDocMgr CalDocMgr
        {
            get { return calDocMgr; }
        }

        public Panel CalibrationFilePanel
        {
            get
            {
                // Each read builds a new calibrations list panel over the calibration document
                // manager.
                return new InstrumentGeneralUI.CalibrationsListPanel((ICalibrationDocuments)CalDocMgr);
            }
        }
        public IAppViewFactory AppViewFactory
        {
            get { return new AresG2AppViewFactory(); }
        }

        public ITartInstrument Instrument
        {
            get { return ares; }
        }
        public bool IsAres
        {
            // Each of IsAres, IsRSA and IsDMA checks exactly two TartInstrType values, so an
            // instrument type outside those six matches none of them.
            get { return ares.InstrType == TartInstrType.ARES_G2_FT || ares.InstrType == TartInstrType.ARES_ND_G2; }
        }
        public bool IsRSA
        {
            get { return ares.InstrType == TartInstrType.RSA_G2 || ares.InstrType == TartInstrType.RSA_G2_SOLOIST; }
        }
        public bool IsDMA
        {
            get { return ares.InstrType == TartInstrType.RSA_G2_DMA || ares.InstrType==TartInstrType.ARES_G2_DMA; }
        }
       

        public bool DoScript(string methodName)
        {
            // A new code wrapper is built for every script call, and the result is always true
            // whatever the script did.
            AresG2CodeWrapper wrapper = new AresG2CodeWrapper( ares );
            wrapper.DoScript( methodName );
            return true;
        }
        /// <summary>
        /// After the instrument is connected, this routine will prompt for a Firmware update, if 
        /// </summary>
        public void QueryUpdate()
        {
            // Acts only once, on the first call after an online connection whose code is not
            // already synched. The flag is cleared before any prompt, so a later call never
            // repeats the check, even if no update could be done this time.
            if(requestEmbeddedUpdate && synch.SynchStatus != SynchState.Synched )
            {
                requestEmbeddedUpdate = false;
                synch.NotifyMsg();
                // Updates are only offered to a master connection that is online and not running a
                // test.
                if( canFirmwareUpdate )
                {
                    // Kernel and support mismatches open the update prompt, a PIC mismatch is
                    // updated directly, and any other status only checks temperature-offset
                    // migration on the instrument.
                    if ( synch.SynchStatus == SynchState.UpdateKernel )
                        FirmwareUpdatePrompt.QueryUpdate( this );
                    else if         ( synch.SynchStatus == SynchState.UpdatePIC )
                        synch.DoPICUpdate();
                    else if         ( synch.SynchStatus == SynchState.UpdateSupport)
                        FirmwareUpdatePrompt.QueryUpdate( this );
                    else //check the clamp for verification
                        TempOffsetHelper.CheckMigrate( ares );
                }
            }
        }


        /// <summary>
        /// Needed to implement the interface
        /// </summary>
        public IVariablesHandler VariablesHandler { get; set; }

        /// <summary>
        /// return an image captured by the camera form...
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Image CreateCopyOfLastCapturedImage()
        {
            System.Drawing.Image image = null;

            // Returns null unless capture is enabled, the camera tool window is present, and a
            // camera panel exists.
            if (CaptureEnabled)
            {
                if ((mainApp as IToolWindowHost).ToolWindowPresent(CameraPanel.KeyStr) && _cameraPanel != null)
                {
                    image = _cameraPanel.CreateCopyOfLastCapturedImage();
                }
            }

            return image;
        }

        /// <summary>
        /// Create the camera panel, make sure it isn't used already...
        /// </summary>
        public Panel ImageControlPanel
        {
            get
            {
                Panel panel = null;

                // A panel is returned only when a new camera panel had to be made because none
                // existed or its display was disposed. Otherwise the result is null, so one
                // display panel is never handed out twice.
                if (_cameraPanel == null || _cameraPanel.DisplayPanel.IsDisposed)
                {
                    _cameraPanel = new CameraPanel(ares.TempControl as IOvenCameraControl);
                    // A pending capture request stored in DelayCaptureEnabled is applied to the
                    // freshly made panel.
                    if (_cameraPanel != null)
                    {
                        panel = _cameraPanel.DisplayPanel;
                        if (DelayCaptureEnabled)
                            _cameraPanel.CaptureEnabled = true;
                    }
                }

                return panel;
            }
        }

        /// <summary>
        /// A capture flag which might be around while the capture panel isn't...
        /// </summary>
        public bool DelayCaptureEnabled
        {
            get
            {
                return delayCaptureEnable;
            }
            set
            {
                delayCaptureEnable = value;
            }
        }


        /// <summary>
        /// Enable capture of images
        /// </summary>
        public bool CaptureEnabled
        {
            get
            {
                bool bResult = false;
                // Capture is reported as enabled only while the camera tool window is present and
                // a panel exists; otherwise the answer is false.
                if((mainApp as IToolWindowHost).ToolWindowPresent(CameraPanel.KeyStr) && _cameraPanel!=null)
                {
                    bResult = _cameraPanel.CaptureEnabled;
                }
                return bResult;
            }

            set
            {
                if (value)
                {
                    // Turning capture on opens the camera tool window if needed; turning it off
                    // leaves the window alone.
                    if (!(mainApp as IToolWindowHost).ToolWindowPresent(CameraPanel.KeyStr))
                        (mainApp as IToolWindowHost).ShowToolWindow(CameraPanel.KeyStr);
                }

                // The flag is always stored, so a request made before any panel exists is applied
                // when ImageControlPanel or CameraForm later creates one.
                delayCaptureEnable = value;
                if ((mainApp as IToolWindowHost).ToolWindowPresent(CameraPanel.KeyStr) && _cameraPanel != null)
                {
                    _cameraPanel.CaptureEnabled = value;
                }
            }
        }

 
        /// <summary>
        /// For the Step-Life/Rep Creep/DMA we can check the file for DispOffset correction factor and migrate it
        /// to the clamp if it does not exist.
        /// </summary>
        public void UpdateOptions(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Options optionsIn)
        {
            // Delegates to TempOffsetHelper, which adds the instrument's offsets to the given
            // options.
            TempOffsetHelper.AddOffsetsToOptions(ares, optionsIn);
        }

        private ushort toErrorCode(TartInstrError tartErr)
        {
           // Adds the client base to the enum value, for example value 5 gives 29005. The cast to
           // ushort wraps any sum above 65535.
           return (ushort)((int)tartErr + AresG2ClientErrorBase);
        }

        private string toErrorCodeString(TartInstrError tartErr)
        {
			// Resource keys are formed as "TartInstrError_" plus the enum member name.
			string ret = CalroVex.CommonComponents.TartUI.Properties.Resources.ResourceManager.GetString("TartInstrError_" + tartErr.ToString() );

			if (ret == null)
				return toErrorCodeString( default(TartInstrError) ); // generic error
			return String.Format("{0} {1}: {2}", InstrumentName, CommonComponents.TartUI.Properties.Resources.AresG2Client, ret);
        }

        private string toInfoMsgString(AresInfoMsg tartErr)
        {
			// Uses the "AresInfoMsg_" key prefix. A missing entry falls back to the generic
			// TartInstrError text, not to an info message.
			string ret = CalroVex.CommonComponents.TartUI.Properties.Resources.ResourceManager.GetString("AresInfoMsg_" + tartErr.ToString() );

			if (ret == null)
				return toErrorCodeString( default(TartInstrError) ); // generic error
			return String.Format("{0} {1}: {2}", InstrumentName, CommonComponents.TartUI.Properties.Resources.AresG2Client, ret);
        }
    
        /// <summary>
        /// This routine will print out the Error codes used to define both the Qt code and the Windows equivalent code...
        /// </summary>
        public void dumpErrors()
        {
            // Writes every error code with its text to the trace output. Info messages follow, all
            // printed with the information error's code rather than their own 29500-based codes.
            Array arr = System.Enum.GetValues(typeof(TartInstrError));
            foreach (var v in arr)
                Trace.WriteLine(String.Format("{0} : {1}", toErrorCode((TartInstrError)v), toErrorCodeString((TartInstrError)v)));

            arr = System.Enum.GetValues(typeof(AresInfoMsg));
            foreach (var v in arr)
                Trace.WriteLine(String.Format("{0} : {1}", toErrorCode(TartInstrError.TartResourceId_TartInformation),toInfoMsgString((AresInfoMsg)v)));
        }

        /// <summary>
        /// Load the XAML definition for a input form from a file. 
        /// This parses NGW xaml files...
        /// </summary>
        /// <param name="fileName"></param>
        public object LoadXAMLFormFromName(string fileName)
        {
            // Delegates to DMAFormHelper for every instrument type.
            return DMAFormHelper.LoadXAMLFormFromName(fileName);
        }

        public object GetCalibrationForm(string calFormName)
        {
            // The form name is ignored; every call returns a new DMA clamp calibration panel.
            return new DMAClampCalPanel(ares, VariablesHandler.VariablePreferences);
        }

        /// <summary>
        /// Load the XAML definition for a input form from a file. 
        /// This parses procedures and requests the appropriate NGW .xaml file...
        /// </summary>
        public object LoadXAMLFormFromProcedure(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // The DMA table and the non-DMA table are selected by IsDMA.
            if (IsDMA)
            {
                return LoadXAMLFormFromProcedureForDMA(doc, procedure, limits);
            }

            return LoadXAMLFormFromProcedureForARES(doc, procedure, limits);
        }

        object ITartUI.LoadXAMLFormFromProcedure(IResultsDoc doc, Procedure procedure, List<ILimitsPool> limits)
        {
            // The explicit interface form receives a concrete Procedure and forwards it as
            // IProcedure to the public method.
            return LoadXAMLFormFromProcedure(doc, (IProcedure)procedure, limits);
        }

        /// <summary>
        /// strip out any limits objects from the common limits form, and push the newly parsed ones into it...
        /// </summary>
        /// <param name="limits"></param>
        /// <param name="view"></param>
        public void PushLimitsIntoNewForms(List<ILimitsPool> limits, System.Windows.Controls.UserControl view)
        {
			// Only views derived from BaseView take the limits; any other control is left
			// unchanged.
			if (view is CalroVex.VelroLio.Controls.BaseView)
			{
				(view as CalroVex.VelroLio.Controls.BaseView).ViewModel.Limits = limits;
			}
        }

        /// <summary>
        /// The button control changes...depending on procedure type
        /// </summary>
        /// <returns></returns>
        public object LoadXAMLClickButtonControl( IResultsDoc doc, ScalarPool bucket, ILimitsPool limits )
        {
            // The test button is hidden. The overrides and document are set after construction, so
            // they are in place before the host shows the control.
            var control = new ClickButtonPanel() { ShowTestButton = false };
            control.OverrideScalars = bucket;
            control.OverrideLimits = limits;
            control.Doc = doc;       
            return control;
        }

        /// <summary>
        /// Inform controller of exceptions (basically msgs to the console)
        /// </summary>
        /// <param name="msg"></param>
        public void InfoMsg( AresInfoMsg msg)
        {
            // Same as the two-argument form with no extra text, so the message is reported without
            // a suffix.
            InfoMsg(msg, null);
        }

        public void InfoMsg(AresInfoMsg msg, string s)
        {
            // make string match controller naming convention
			string tempStr;
			// An unknown message is replaced by the default message, which is then reported
			// through the same method.
			string msgStr = CalroVex.CommonComponents.TartUI.Properties.Resources.ResourceManager.GetString("AresInfoMsg_" + msg.ToString() );

			if (msgStr == null)
			{
				InfoMsg(AresInfoMsg.AresInfoMsg_Default);	 // defaultMessage
				return;
			}
			// Extra text is appended after " : ", for example "Message text : detail". Null extra
			// text leaves the resource text alone.
			tempStr = s == null ? msgStr : String.Format("{0} : {1}", msgStr, s);
            // The code is the info base plus the enum value, so message value 7 is reported as
            // 29507, always at Info level.
            int tartErrCode = AresInfoMsgBase + (int)msg;

            Notify(NotificationLevel.Info,(ushort)(tartErrCode),tempStr);
        }

        public void Notify(NotificationLevel noteType, ushort errCode, string errStr, bool bForceDialog = false)
        {
            // Debug-level messages, and any message with bForceDialog set, show a dialog; every
            // other level is reported without one.
            if (noteType == NotificationLevel.Debug || bForceDialog)
                MainAppNotify.NotifyDialog(noteType, errCode, errStr);
            else
                MainAppNotify.NotifyNoDialog(noteType, errCode, errStr);
        }

        public void Notify(NotificationLevel noteType, TartInstrError errorCode)
        {
            // The code comes from toErrorCode and the text from the enum's resource string.
            ushort errCode = toErrorCode(errorCode);
            string errStr = toErrorCodeString(errorCode);
            Notify(noteType, errCode, errStr);
        }

        public void Notify(NotificationLevel noteType, TartInstrError errorCode, string str)
        {
            ushort errCode = toErrorCode(errorCode);
            // Debug messages pass the caller's text through unchanged; every other error is
            // prefixed with its resource text and " : ".
            string errStr = (errorCode == TartInstrError.TartResourceId_DebugMessage) ? str :
                String.Format("{0} : {1}",toErrorCodeString(errorCode), str);

            Notify(noteType, errCode, errStr);
        }

        /// <summary>
        /// Message host that this has happened... 
        /// </summary>
        /// <param name="aresError"></param>
        /// <param name="sev"></param>
        /// <param name="msgStr"></param>
        /// <param name="bForceModal"></param>
        public void Notify(int aresError, EvtSeverity sev, string msgStr, bool bForceModal=false)
        {
            // The raw instrument error is offset by 20000 and cast to ushort, so error 1920
            // becomes 21920.
            ushort tartErrCode = (ushort)(AresG2InstrErrorBase + aresError );

            NotificationLevel msgType = NotificationFromTartSeverity(sev);
			// Only code 21920 is also parsed as a script event, which can add a second
			// notification. The normal notification follows in every case.
			if (tartErrCode == 21920)
			{
				parseScriptEvent(msgStr);
			}

            Notify(msgType, tartErrCode,
                String.Format("{0} {1}: {2}", InstrumentName, CommonComponents.TartUI.Properties.Resources.AresG2System, msgStr), bForceModal);
        }

		/// <summary>
		/// Generic handler for script events that are errors. This routine looks up a string resource
		/// to format something a team of monkeys might understand...
		/// </summary>
		/// <param name="s"></param>
		private void parseScriptEvent(string s)
		{
			// The event must have exactly six ';'-separated fields, or it is ignored.
			string[] splits = s.Split( evtSplits );

			if (splits.Length == 6)
			{
				double ds;
				// Field 2 is parsed as a number and truncated to an int. Text that does not parse
				// leaves 0, which is outside the accepted range, so nothing is reported.
				Double.TryParse(splits[2], out ds);
				int iErrCode = (int)ds;
				Double.TryParse(splits[5], out ds);

				// Only codes strictly between 0x600 and 0x700 are reported, at Debug level, which
				// shows a dialog. For example, a field of "1600" gives 0x640 and is reported.
				if (iErrCode > 0x600 && iErrCode < 0x700)
					Notify(NotificationLevel.Debug, (ushort)iErrCode, 
							String.Format("{0} {1}: {2}", InstrumentName, CommonComponents.TartUI.Properties.Resources.AresG2System,
									scriptEventErrorString(iErrCode)));
			}
		}


		/// <summary>
		/// map from a script error code to a string resource...
		/// </summary>
		/// <param name="iScriptErr"></param>
		/// <returns></returns>
		private string scriptEventErrorString(int iScriptErr)
		{
			// The key uses the code in uppercase hexadecimal, so 1610 looks up "ScriptErrStr64A".
			// A missing key returns the unknown-error text.
			string ret = CalroVex.CommonComponents.TartUI.Properties.Resources.ResourceManager.GetString("ScriptErrStr" + iScriptErr.ToString("X"));
			if (ret != null)
				return ret;
			return CalroVex.CommonComponents.TartUI.Properties.Resources.ScriptErrUnknown;

		}
        /// <summary>
        /// Fatal, error, RTF and status events map to Debug, which Notify shows as a dialog.
        /// Warning and pass map to Info, fail maps to Warn, and debug maps to Trace.
        /// </summary>
        public NotificationLevel NotificationFromTartSeverity(EvtSeverity sev)
        {
			switch (sev)
			{
				case EvtSeverity.RTF:
					return NotificationLevel.Debug;
				case EvtSeverity.FATAL:
					return NotificationLevel.Debug;
				case EvtSeverity.ERROR:
					return NotificationLevel.Debug;
				case EvtSeverity.WARNING:
					return NotificationLevel.Info;
				case EvtSeverity.STATUS:
					return NotificationLevel.Debug;
				case EvtSeverity.FAIL:
					return NotificationLevel.Warn;
				case EvtSeverity.PASS:
					return NotificationLevel.Info;
				case EvtSeverity.DEBUG:
					return NotificationLevel.Trace;
				default:
					// An unlisted severity becomes Trace when its value is below INFO and Debug
					// otherwise.
					return ((int)sev < (int)EvtSeverity.INFO) ? NotificationLevel.Trace : NotificationLevel.Debug;
			}
        }

        /// <summary>
        /// Create a tool window... 
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public IDockCntrl CreateToolWindow(string key)
        {
            // Eight keys are built here from this instrument. Any other key is passed to the
            // bootstrapper's plugin, which must itself implement IToolWindowProvider.
            switch(key)
            { 
                case CommutationCalPanel.KeyStr:
                    return  new CommutationCalPanel( ares , null );

                case RealTimeVariablePanel.KeyStr:
                    return new RealTimeVariablePanel(ares, VariablesHandler.VariablePreferences, idleScheduler);

                 case ControlScalarView.KeyStr:
                    return new ControlScalarView(ares, VariablesHandler.VariablePreferences);

                case XducerCalPanel.KeyStr:
                    return  new XducerCalPanel( ares , null );

                case RSAXducerCalPanel.KeyStr:
                    return new RSAXducerCalPanel(ares, null);

                case TartDBPanel.KeyStr:
                    return new TartDBPanel(ares);
                
                case DMAClampCalPanel.KeyStr:
                    return new DMAClampCalPanel(ares, VariablesHandler.VariablePreferences);

                case DMAInstrCalPanel.KeyStr:
                    return new DMAInstrCalPanel(ares, VariablesHandler.VariablePreferences);
                
            }

            // The plugin cast assumes the bootstrapper is the rheology common Bootstrapper.
            return ((IToolWindowProvider)(BootstrapperSingleton.TheBootstrapper as RheoCommonBootstrapper.Bootstrapper).Plugin).CreateToolWindow(key);
        }

        public CameraPanel CameraForm
        {
            get
            {
                if (Instrument != null)
                {
                    // The shared panel is replaced when missing or disposed. Unlike
                    // ImageControlPanel, this property returns the existing panel when it is still
                    // alive.
                    if (_cameraPanel == null || _cameraPanel.IsDisposed)
                    {
					    _cameraPanel = new CameraPanel(Instrument.TempControl as IOvenCameraControl);
                        if (delayCaptureEnable)
                            _cameraPanel.CaptureEnabled = true;
                    }
                }
                return _cameraPanel;
            }
        }

        /// <summary>
        /// A routine to interrogate from UI
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool HandlesToolWindow(string key)
        {
            // Must list the same keys that CreateToolWindow builds, so that the host asks this
            // wrapper for exactly the windows it can create.
            switch(key)
            { 
                    //as they are developed.
                case CommutationCalPanel.KeyStr:
                case RealTimeVariablePanel.KeyStr:
                case ControlScalarView.KeyStr:
                case XducerCalPanel.KeyStr:
                case RSAXducerCalPanel.KeyStr:
                case TartDBPanel.KeyStr:
                case DMAClampCalPanel.KeyStr:
                case DMAInstrCalPanel.KeyStr:
                    return true;
            }
            return ((IToolWindowProvider)(BootstrapperSingleton.TheBootstrapper as RheoCommonBootstrapper.Bootstrapper).Plugin).HandlesToolWindow(key);
        }
        /// <summary>
        /// Ask client if we restore a certain tool window (only hold this while Instrument is online...)
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ShouldRestoreToolWindow(string key)
        {
            // These six windows are never restored with a saved layout. The real-time variable and
            // control scalar windows are decided by the plugin instead.
            switch (key)
            { 
                //as they are developed.
                case TartDBPanel.KeyStr:
                case XducerCalPanel.KeyStr:
                case RSAXducerCalPanel.KeyStr:
                case CommutationCalPanel.KeyStr:
                case DMAClampCalPanel.KeyStr:
                case DMAInstrCalPanel.KeyStr:
                    return false;
            }
            return ((IToolWindowProvider)(BootstrapperSingleton.TheBootstrapper as RheoCommonBootstrapper.Bootstrapper).Plugin).ShouldRestoreToolWindow(key);
        }


        public bool CanCloseToolWindow(IDockCntrl control)
        {
            // Every tool window may be closed at any time.
            return true;
        }

        private ARESRealTimePanel realTimePanelProvider;
        private ARESRealTimePanel RealTimePanelProvider
        {
            // Created on first use and rebuilt after OnRealTimePanelClosed clears it.
            get { return realTimePanelProvider ?? (realTimePanelProvider = new ARESRealTimePanel(ares as AresG2Instrument)); }
        }

        public ReadOnlyCollection<PaneContents> GetRealTimePanes()
        {
            return RealTimePanelProvider.GetPanes();
        }

        public RealTimePanes GetVisibleRealTimePanes()
        {
            return RealTimePanelProvider.GetVisiblePanes();
        }

        public void SetVisibleRealTimePanes(List<string> panes)
        {
            RealTimePanelProvider.SetVisiblePanes(panes);
        }

        public void SetActiveRealTimePane(string activePaneId)
        {
            RealTimePanelProvider.SetActivePane(activePaneId);
        }

        public void OnRealTimePanelDisplayed()
        {
        }

        public void OnRealTimePanelClosed()
        {
            // Disposing and clearing the field means the next real-time call builds a new provider
            // for the instrument.
            RealTimePanelProvider.Dispose();
            realTimePanelProvider = null;
        }

        public ToolStrip RealTimeRunningToolStrip
        {
            get { return realTimePanelProvider.AdditionalRunningToolStrip; }
        }

        public object GetScalarListView(ISignalViewModel model)
        {
			// A new signals view is made for each call, bound to the given model through
			// DataContext.
			var theView = new CalroVex.VelroLio.Controls.SignalsView(){DataContext = model};
			
			return theView;
        }

        private delegate void UpdatePointPanelsDelegate(IRealTimeHost host);

        public void ShowLastPointPanel(IRealTimeHost host)
        {
            // Calls from another thread are queued to the UI thread with BeginInvoke and return
            // before the panel changes; calls on the UI thread switch the panel at once.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new UpdatePointPanelsDelegate(ShowLastPointPanelThreadSafe), host);
            }
            else
            {
                ShowLastPointPanelThreadSafe(host);
            }
        }

        private void ShowLastPointPanelThreadSafe(IRealTimeHost host)
        {
            host.ActivePanel = RealTimePanelHelper.LastPointPaneId;
        }

        /// <summary>
        /// Handle event notifications from the ARES.
        /// </summary>
        public bool HandleUISemaphore(Seq1Semaphore seq)
        {
            // Returns true for the semaphores listed here, including the magnetic temperature
            // steps that need no action, and false for any other semaphore.
            bool bResult = true;
            switch (seq)
            {
                case Seq1Semaphore.MAG_TEMP_MSG_HANG_WT:
                    AresCalFactory.MagTempMessageHangWeight(ares);
                    break;
                case Seq1Semaphore.MAG_TEMP_MSG_FURN_TEMP:
                    break;
                case Seq1Semaphore.MAG_TEMP_MSG_APPLY_FURN_TEMP:
                    break;
                case Seq1Semaphore.MAG_TEMP_MSG_END:
                    break;
                case Seq1Semaphore.RSA_DEFLECT_COMMIT:
                    RsaDeflectionResults.RSADeflectionCommit(ares);
                    break;
                case Seq1Semaphore.OSP_FPOS_INPROGRESS:
                    TAMessageBox.Show(MainApp.App.MainForm, CommonComponents.TartUI.Properties.Resources.TartUIWrapper_HandleUISemaphore_Calibration_Completed,
                                    CommonComponents.TartUI.Properties.Resources.TartUIWrapper_HandleUISemaphore_The_OSP_Force_versus_position_calibration_has_completed,
                                    MessageBoxIcon.Asterisk);
                    break;
                case Seq1Semaphore.OSP_PHASE_CARRY_ON:
                    TAMessageBox.Show(MainApp.App.MainForm,CommonComponents.TartUI.Properties.Resources.TartUIWrapper_HandleUISemaphore_OSP_Filter_Calibration_Completed,
                                    CommonComponents.TartUI.Properties.Resources.TartUIWrapper_HandleUISemaphore_Please_change_rear_panel_BNC_connections_to_normal_OSP_configuration,
                                    MessageBoxIcon.Asterisk);
                    break;
                case Seq1Semaphore.OSP_OSP_INERTIA_CAL:
                    doOspInertiaCal();
                    break;
                case Seq1Semaphore.DMA_INERTIA_PENDING_WT:
                    doDMAInertiaMassCal();
                    break;

                case Seq1Semaphore.DMA_FORCE_POS_AWAITING_PROBE:
                case Seq1Semaphore.DMA_FORCE_POS_COMPRESS_DONE:
                case Seq1Semaphore.DMA_FORCE_POS_TENSION_DONE:
                    // All three force-versus-position steps are passed to the DMA force-position
                    // calibration panel with the semaphore value.
                    DMAForcePosCalPanel.SignalDMAFPosCalSemaphore(seq);
                    break;

                case Seq1Semaphore.DMA_INERTIA_PHASE_START:
                    doDMAInertiaPhase();
                    break;

                case Seq1Semaphore.DMA_BEARING_PROCESS_RAMP:
                    DMABearingAutoRampCalPanel.ProcessRamp(seq);
                    break;

                case Seq1Semaphore.DMA_TEMP_PROMPT:
                    TAMessageBox.Show(MainApp.App.MainForm, Resources.TartUIWrapper_DMATempPromptTitle, Resources.TartUIWrapper_DMATempPrompt,
                               MessageBoxIcon.Asterisk);
                    break;

                default:
                    bResult = false;
                    break;
            }

            return bResult;
        }

        public string GetStatusStringText(int strInd)
        {
            // Status text is looked up by index from the instrument's SuperTart data.
            return IseStrFactory.GetString(strInd, ares.SuperTart);
        }

        private void doOspInertiaCal()
        {
            OspInertiaCalForm form = new OspInertiaCalForm(ares);
            // The calibration is committed only when the dialog returns OK; the form is disposed
            // whatever the result.
            DialogResult rslt = form.ShowDialog(MainApp.App.MainForm);
            if (rslt == DialogResult.OK)
            {
                form.CommitCalibration();
            }
            form.Dispose();
        }

        private void doDMAInertiaMassCal()
        {
            IAppDoc doc = (mainApp as IDocViewApp).ActiveDoc;
            // The mass calibration runs only when the active document passes the factory's check;
            // otherwise the semaphore is silently accepted.
            if( AresCalFactory.CanDoDMAInertiaMassCalc( ares, doc ) )
                AresCalFactory.DoDMAInertiaMassCalc( MainApp.App.MainForm, ares, doc );
        }

        private void doDMAInertiaPhase()
        {
         }

        private bool canFirmwareUpdate
        {
            // Used only by QueryUpdate, so a slave connection, an offline instrument or a running
            // test never receives the update prompt.
            get { return (ares.IsMaster && ares.IsOnline && (ares.RunState != RunState.RUNNING)); }
        }
    }
}
