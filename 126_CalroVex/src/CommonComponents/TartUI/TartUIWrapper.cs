/*
 * Connects the host application to one ARES G3-family instrument and supplies that instrument's
 * menus, ribbon, status bar, option pages, tool windows, procedure editors and notifications. The
 * constructor builds the tart database and the instrument through the supplied factories and
 * registers the instrument's idle work with the scheduler. After that the host drives the class by
 * polling: TweakMenuItem sets menu state, HandleCmd runs commands, and GetUIRequest sets up
 * options and status panels once, ticks them and hands out queued UI objects. Menu state and
 * commands read the same instrument flags (run state, online, master, busy) and the current user's
 * Guardian settings. Every notification is given a numeric code from one of three base ranges
 * before it reaches MainAppNotify. The camera panel is held in a static field, so all wrapper
 * instances share it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.SimpleStep;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.DataPump;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneralUI;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI.G3.Calibration;
using CalroVex.CommonComponents.TartUI.FirmwareUpdate;
using CalroVex.CommonComponents.TartUI.G3.Forms;
using CalroVex.CommonComponents.TartUI.G3.Panels;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.TartUI.G3.ControlPanels;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.FormHelper;
using CalroVex.InstrumentGeneralUI;
using CalroVex.RibbonSupport;
using CalroVex.Rheology.ARES.InstrumentAresG3.CalDaemon;
using CalroVex.Rheology.ARES.TartUI;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using System.Drawing;
using CalroVex.CommonComponents.TartUI.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MacroManager;
using System.Reflection;
using CalroVex.VelroLio.Controls;
using CalroVex.TartUI.ARESWPFProcedureViews.Conditioning;
using CalroVex.TartUI.ARESWPFProcedureViews.Step;
using CalroVex.TartUI.ARESWPFProcedureViews.Flow;
using CalroVex.TartUI.ARESWPFProcedureViews.Orthogonal;
using CalroVex.TartUI.ARESWPFProcedureViews.Other;
using CalroVex.TartUI.ARESWPFProcedureViews.Oscillation;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.AppCommonContainer;


namespace CalroVex.CommonComponents.TartUI.G3
{
    /// <summary>
    /// Implements each host-facing interface directly on one object, so the host can cast this
    /// wrapper to whichever role it needs: menu consumer, tool window provider, image provider,
    /// calibration provider or real-time UI.
    /// </summary>
    public class TartUIWrapper : ITartUI, ITartInstrNotify, IToolWindowProvider, IImageProvider, ICmdConsumer,
        IARESG3InstrumentRealTimeUI, ICalibrationProvider, IInstrumentWpfFormScalarExtracter
    {
        /// <summary>
        /// Holds the hidden RibbonForm made by the latest RibbonAdditions read, so that
        /// GetUIRequest can close and dispose it once the request queue is empty.
        /// </summary>
        private Form formWithRibbon;

        /// <summary>
        /// Stays null until the first GetUIRequest call, which seeds it with the ribbon object;
        /// each later call removes at most one item from the front.
        /// </summary>
        private List<object> uiRequestQue = null;
        /// <summary>
        /// Built once in StatusBarAdditions and then shared by every status panel, so the icons
        /// load only on the first setup.
        /// </summary>
        private ImageList statBarImages;

        /// <summary>
        /// An empty list means the status bar is not set up yet, so StatusBarAdditions does its
        /// setup only while the count is zero; it holds the plain Ready label as well as the
        /// instrument panels.
        /// </summary>
        private readonly ArrayList statusBarItems = new ArrayList();
        /// <summary>
        /// A non-null value means the options page is already registered with the host, which keeps
        /// OptionsDialogAdditions from adding a second page on repeated GetUIRequest calls.
        /// </summary>
        private IOptionItem options;

        // Defines error code base destinations between Error in instrument and Client software
        public const Int32 AresG2InstrErrorBase = 20000;
        /// <summary>
        /// Client-side TartInstrError values are offset from this base, so an error whose enum
        /// value is 12 is reported with code 29012.
        /// </summary>
        public const Int32 AresG2ClientErrorBase = 29000;
        /// <summary>
        /// Informational messages are offset from this base: a message whose enum value is 3 gives
        /// code 29503. Instrument-side errors are offset from the 20000 base instead, which keeps
        /// the three ranges apart as long as each offset stays small.
        /// </summary>
        public const Int32 AresInfoMsgBase = 29500;

        // control members
        private readonly IAresG3Instrument _aresG3Instrument;
        /// <summary>
        /// Besides the constructor's registration, this scheduler is passed to every
        /// RealTimeVariablePanel that CreateToolWindow builds.
        /// </summary>
        private readonly IClientScheduler _idleScheduler;
        private readonly IMainApp _mainApp;
        private readonly CalroVex.CommonComponents.TartUI.FirmwareUpdate.IAresCodeSynch _aresCodeSynch;
        private readonly IAresCalDocMgr _calDocMgr;
        private readonly ISuperTartDB _superTartDB;

        /// <summary>
        /// Fixed at construction from whether an IP address was given, and used only for
        /// InstrumentName. The IsAresG2, IsDMA and similar flags read the instrument's own
        /// InstrType instead.
        /// </summary>
        private readonly TartInstrType _tartType;
        private readonly Action<CalroVex.CommonComponents.TartUI.FirmwareUpdate.IAresCodeSynch> _queryUpdateFunc;
        /// <summary>
        /// True only for an online instrument. QueryUpdate clears it the first time an update is
        /// reported, so each wrapper raises the firmware prompt at most once.
        /// </summary>
        private bool requestEmbeddedUpdate;

        /// <summary>
        /// Remembers a capture request made before the camera panel exists. ImageControlPanel and
        /// CameraForm apply it when they build a new panel.
        /// </summary>
        private bool delayCaptureEnable;


        #region System
        /// <summary>
        /// Static, so every wrapper instance in the process shares one camera panel; a new panel is
        /// built only when this one is null or disposed.
        /// </summary>
        private static CalroVex.CommonComponents.RheologyGeneralUI.CameraPanel _cameraPanel = null;
        #endregion

        /// <summary>
        /// Builds the tart database and the instrument this UI wraps through the given factories.
        /// An empty IP address gives the offline instrument; an online instrument is asked once for
        /// a firmware update (QueryUpdate).
        /// </summary>
        public TartUIWrapper(Func<ISuperTartDB, string, IPreferences, TartInstrType, IMainApp, ITartUI, IAresG3Instrument> instrumentFactory,
            Func<string, string, TartInstrType, bool, ISuperTartDB> tartDbFactory, IMainApp mainApp, string ip, IPreferences prefs,
            IVariablesHandler variablesHandler, IClientScheduler idleScheduler, CalroVex.CommonComponents.TartUI.FirmwareUpdate.IAresCodeSynch codeSynch, Action<CalroVex.CommonComponents.TartUI.FirmwareUpdate.IAresCodeSynch> queryUpdateFunc)
        {
            _mainApp = mainApp;
            _idleScheduler = idleScheduler;
            VariablesHandler = variablesHandler;
            _aresCodeSynch = codeSynch;
            _queryUpdateFunc = queryUpdateFunc;

            // A null or empty IP address selects offline mode. For example, "" gives
            // TartInstrType.AresG3Offline, and any non-empty address gives AresG3.
            bool offline = string.IsNullOrEmpty(ip);
            _tartType = GetTartInstrumentType(offline);
            // The database has to exist before the instrument, because the instrument factory
            // takes it as its first argument. The database factory's final argument is always
            // false here.
            _superTartDB = tartDbFactory(ip, prefs.UserPath, _tartType, false);
            // Passes this wrapper into the instrument factory as its ITartUI, so the instrument
            // can call back into Notify, InfoMsg and HandleUISemaphore.
            _aresG3Instrument = instrumentFactory(_superTartDB, ip, prefs, _tartType, mainApp, this);
            // Built after the instrument because the calibration document manager wraps it;
            // CalDocMgr and several calibration commands rely on it.
            _calDocMgr = new AresCalDocMgr(_aresG3Instrument);
            // QueryUpdate reads and consumes this flag; offline wrappers never check for firmware
            // updates.
            requestEmbeddedUpdate = !offline;
            // The instrument's periodic work (real-time refresh, events, the end of a run) runs when the program is idle.
            idleScheduler.AddClientForIdleProcessing(5, new TimeSpan(0, 0, 1), _aresG3Instrument.Application_Idle);
        }

        #region Interface implementation

        #region ILoadXamlForm Handling
        /// <summary>
        /// Reduces the path to a bare file name, then looks it up among the known geometry names.
        /// Every listed name, and any other name, returns null, so the form, pool, limits and
        /// view-type arguments have no effect on the result.
        /// </summary>
        public object LoadXAMLFormFromGeometry(string filename, CalroVex.CommonComponents.General.ScalarPool pool, CalroVex.CommonComponents.General.IScalarsEditable scalarsEditable, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool limitsPool, bool doEnableGeometryForm, DocumentViewType documentViewType)
        {
            // Strips the directory and the extension: "C:\Geo\AresG2Geometry-Couette.xaml" becomes
            // "AresG2Geometry-Couette", which is the form the case labels use.
            filename = System.IO.Path.GetFileNameWithoutExtension(filename);

            switch (filename)
            {
                case @"AresG2Geometry-3PointBending":
                    return null;

                case @"AresG2Geometry-ClampedBending":
                    return null;

                case @"AresG2Geometry-CompressionFixture":
                    return null;

                case @"AresG2Geometry-ConeAndPlate":
                    return null;

                case @"AresG2Geometry-Couette":
                    return null;

                case @"AresG2Geometry-DoubleConcentricCylinders":
                    return null;

                case @"AresG2Geometry-ExtensionalFixture":
                    return null;
                
                case @"AresG2Geometry-FreeBending":
                    return null;

                case @"AresG2Geometry-Interfacial":
                    return null;

                case @"AresG2Geometry-Linear3PtBending":
                    return null;

                case @"AresG2Geometry-LinearManual":
                    return null;

                case @"AresG2Geometry-Manual":
                    return null;

                case @"AresG2Geometry-MixedClampBending":
                    return null;

                case @"AresG2Geometry-ParallelPlate":
                    return null;

                case @"AresG2Geometry-ShearSandwich":
                    return null;

                case @"AresG2Geometry-SolidSample":
                    return null;

                case @"AresG2Geometry-TensionFixture":
                    return null;

                case @"AresG2Geometry-Tribology":
                    return null;

            }
            return null;
        }


        /// <summary>
        /// Chooses the WPF editor for a procedure in two steps: the procedure type first, then its
        /// ramp type. Express mode picks from a smaller set of *Express views. Each view gets the
        /// document, the procedure's main scalar bucket and the limits, and most also get the
        /// instrument. Unlisted combinations return null, and some ramp types throw
        /// NotImplementedException in express mode. For example, Oscillation with a Frequency ramp
        /// opens OscillationFrequencyViewExpress in express mode and OscillationFrequencyView
        /// otherwise.
        /// </summary>
        private object LoadXAMLFormFromProcedureForARES(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            if (procedure.IsExpressMode())
            {
                // RampType holds a number whose meaning depends on ProcedureType, so each branch
                // casts it to that branch's own enum; a cast in the wrong branch would pick the
                // wrong editor.
                switch (procedure.ProcedureType)
                {
                    case ProcedureType.OrthogonalSuperposition:
                        // In express mode every orthogonal superposition ramp type falls through
                        // to the default and returns null, so no express editor exists for that
                        // procedure type.
                        OrthogonalOscRampType otype = (OrthogonalOscRampType)procedure.RampType;
                        switch (otype)
                        {
                            default:
                                return null;
                        }

                    case ProcedureType.Oscillation:
                        switch ((OscillationRampType)procedure.RampType)
                        {
                            case OscillationRampType.Frequency:
                                return new OscillationFrequencyViewExpress(doc, procedure.ScalarPool.MainBucket, limits,
                                    Instrument, true, true);
                            case OscillationRampType.Amplitude:
                                return new OscillationAmplitudeViewExpress(doc, procedure.ScalarPool.MainBucket, limits,
                                     Instrument, true, true);
                            case OscillationRampType.TemperatureSweep:
                                // TemperatureSweep opens the temperature ramp view and
                                // TemperatureStep opens the temperature sweep view; each passes
                                // one flag fewer or more exactly as the constructors here show.
                                return new OscillationTemperatureRampViewExpress(doc, procedure.ScalarPool.MainBucket, limits,
                                     Instrument, true);
                            case OscillationRampType.TemperatureStep:
                                return new OscillationTemperatureSweepViewExpress(doc, procedure.ScalarPool.MainBucket, limits,
                                     Instrument, true, true);
                            case OscillationRampType.Time:
                                return new OscillationTimeViewExpress(doc, procedure.ScalarPool.MainBucket, limits,
                                    Instrument, true, true);
                            // Fast, Fatigue and Multiwave throw instead of returning null, so a
                            // caller that asks for these in express mode has to catch
                            // NotImplementedException.
                            case OscillationRampType.Fast:
                                throw new NotImplementedException("RampType is unavailable in express mode");

                            case OscillationRampType.Fatigue:
                                throw new NotImplementedException("RampType is unavailable in express mode");

                            case OscillationRampType.Multiwave:
                                throw new NotImplementedException("RampType is unavailable in express mode");
                            case OscillationRampType.Other:
                                // The Other oscillation ramp opens the OWCh view in both express
                                // and full mode, the same view that OtherRampType.OWCh opens.
                                return new OtherOWCh(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                            default:
                                return null;
                        }

                    case ProcedureType.Flow:
                        switch ((FlowRampType)procedure.RampType)
                        {
                            case FlowRampType.Ramp:
                                // Ramp and RampLoop use different view classes and also differ in
                                // the final flag: false for Ramp, true for RampLoop.
                                return new FlowRampViewExpress(doc, procedure.ScalarPool.MainBucket, limits, Instrument, false);

                            case FlowRampType.RampLoop:
                                return new FlowRampLoopViewExpress(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true);

                            case FlowRampType.Sweep:
                                return new FlowSweepViewExpress(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            // PeakHold in express mode throws a NotImplementedException with no
                            // message, unlike the other unavailable ramp types, which carry a
                            // message.
                            case FlowRampType.PeakHold:
                                 throw new System.NotImplementedException();

                            case FlowRampType.TemperatureRamp:
                                return new FlowTemperatureRampViewExpress(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                            default:
                                return null;
                        }

                    case ProcedureType.StepTest:
                        switch ((StepRampType)procedure.RampType)
                        {
                            case StepRampType.StressGrowth:
                                return new StepStressGrowthViewExpress(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case StepRampType.StressRelaxation:
                                return new StepStressRelaxationViewExpress(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            // The four creep and sine-strain step types share one throwing case in
                            // express mode; only stress growth and stress relaxation have express
                            // editors.
                            case StepRampType.Creep:
                            case StepRampType.RSACreep:
                            case StepRampType.RepeatedCreep:
                            case StepRampType.SineStrain:
                                throw new NotImplementedException("RampType is unavailable in express mode");
                            default:
                                return null;
                        }

                    case ProcedureType.Conditioning:
                        switch ((ConditioningCntrlType)procedure.RampType)
                        {
                            case ConditioningCntrlType.Loading:
                              return new ConditioningLoadingExpress(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case ConditioningCntrlType.Sample:
                                // The Sample and Options conditioning views are built without the
                                // instrument, unlike the Loading and AutoTrim views.
                                return new ConditioningSampleExpress(doc, procedure.ScalarPool.MainBucket, limits);

                            case ConditioningCntrlType.Options:
                                return new ConditioningOptionsExpress(doc, procedure.ScalarPool.MainBucket, limits);

                            case ConditioningCntrlType.AutoTrim:
                                return new ConditioningAutoTrim(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            default:
                                return null;
                        }

                    case ProcedureType.Other:
                        switch ((OtherRampType)procedure.RampType)
                        {
                            case OtherRampType.Axial:
                                return new OtherAxialExpress(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OtherRampType.TemperatureRampIsoForce:
                                return new OtherTemperatureRampIsoForceExpress(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OtherRampType.TemperatureRampIsoStrain:
                                return new OtherTemperatureRampIsoStrainExpress(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                            
                            case OtherRampType.Extensional:
                            case OtherRampType.ArbitraryWave:
                                throw new NotImplementedException("RampType is unavailable in express mode");
                            
                            case OtherRampType.OWCh:
                                return new OtherOWCh(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                            default:
                                return null;
                        }

                    // Only the simple-step end-of-test type has a view. Any other value leaves the
                    // inner switch, breaks out of the outer one and reaches the final null return.
                    case ProcedureType.EndOfTest:
                        EndOfTestType ettype = (EndOfTestType)procedure.RampType;
                        switch (ettype)
                        {
                            case EndOfTestType.ARESG2_ENDTYPE_SIMPLE_STEP:
                                return new ConditioningEndOfTestExpress(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        }
                        break;
                }
            }
            else
            {
                // Full (non-express) mode covers every ramp type that express mode throws on, and
                // adds the orthogonal superposition, DETA and extra conditioning editors.
                switch (procedure.ProcedureType)
                {
                    case ProcedureType.OrthogonalSuperposition:
                        switch ((OrthogonalOscRampType)procedure.RampType)
                        {
                            // Each of the five orthogonal superposition ramp types maps to its own
                            // OSP view; any other value returns null.
                            case OrthogonalOscRampType.OSPTempRamp:
                                return new OSPTempRampView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OrthogonalOscRampType.OSPTempSwp:
                                return new OSPTempStepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OrthogonalOscRampType.OSPTimeSwp:
                                return new OSPTimeSwpView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OrthogonalOscRampType.OSPFreqSwp:
                                return new OSPFreqSwpView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OrthogonalOscRampType.OSPStrnSwp:
                                return new OSPStrnSwpView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);


                            default:
                                return null;
                        }

                    case ProcedureType.Oscillation:
                        switch ((OscillationRampType)procedure.RampType)
                        {
                            case OscillationRampType.Frequency:
                                return new OscillationFrequencyView(doc, procedure.ScalarPool.MainBucket, limits,
                                    Instrument, true, true);
                            case OscillationRampType.Amplitude:
                                return new OscillationAmplitudeView(doc, procedure.ScalarPool.MainBucket, limits,
                                     Instrument, true, true);
                            case OscillationRampType.TemperatureSweep:
                                return new OscillationTemperatureRampView(doc, procedure.ScalarPool.MainBucket, limits,
                                     Instrument, true);
                            case OscillationRampType.TemperatureStep:
                                return new OscillationTemperatureSweepView(doc, procedure.ScalarPool.MainBucket, limits,
                                     Instrument, true, true);
                            case OscillationRampType.Time:
                                return new OscillationTimeView(doc, procedure.ScalarPool.MainBucket, limits,
                                    Instrument, true, true);
                            case OscillationRampType.Fast:
                                return new OscillationFastRampView(doc, procedure.ScalarPool.MainBucket, limits,
                                     Instrument, true);

                            case OscillationRampType.Fatigue:
                                return new OscillationFatigueView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true, true);

                            case OscillationRampType.Multiwave:
                                return new OscillationMultiwaveView(doc, procedure.ScalarPool.MainBucket, limits,
                                    Instrument, true, true);
                            case OscillationRampType.Other:
                                return new OtherOWCh(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                            
                            default:
                                return null;
                        }

                    case ProcedureType.Flow:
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
                            default:
                                return null;
                        }

                    case ProcedureType.StepTest:
                        switch ((StepRampType)procedure.RampType)
                        {
                            // Creep and RSACreep share StepCreepView and differ only in the final
                            // flag: false for Creep, true for RSACreep.
                            case StepRampType.Creep:
                                return new StepCreepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, false);

                            case StepRampType.StressGrowth:
                                return new StepStressGrowthView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case StepRampType.StressRelaxation:
                                return new StepStressRelaxationView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case StepRampType.RepeatedCreep:
                                return new StepRepeatedCreepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case StepRampType.RSACreep: 
                                return new StepCreepView(doc, procedure.ScalarPool.MainBucket, limits, Instrument, true);

                            case StepRampType.SineStrain:
                                return new StepSineStrainView(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            default:
                                return null;
                        }

                    case ProcedureType.Conditioning:
                        switch ((ConditioningCntrlType)procedure.RampType)
                        {
                            case ConditioningCntrlType.StepRepeat:
                                return new ConditioningStepRepeat(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case ConditioningCntrlType.UVCure:
                                // The UVCure, Dielectric, HighVoltage, Sample, Options, Transducer
                                // and Advanced conditioning views take no instrument. The other
                                // conditioning views receive it.
                                return new ConditioningUVCure(doc, procedure.ScalarPool.MainBucket, limits);

                            case ConditioningCntrlType.Dielectric:
                                return new ConditioningDielectric(doc, procedure.ScalarPool.MainBucket, limits);

                            case ConditioningCntrlType.HighVoltage:
                                return new ConditioningHighVoltage(doc, procedure.ScalarPool.MainBucket, limits);

                            case ConditioningCntrlType.Loading:
                                return new ConditioningLoading(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case ConditioningCntrlType.Sample:
                                return new ConditioningSample(doc, procedure.ScalarPool.MainBucket, limits);

                            case ConditioningCntrlType.Options:
                                return new ConditioningOptions(doc, procedure.ScalarPool.MainBucket, limits);

                            case ConditioningCntrlType.Transducer:
                                return new ConditioningTransducer(doc, procedure.ScalarPool.MainBucket, limits);

                            case ConditioningCntrlType.Advanced:
                                return new ConditioningAdvanced(doc, procedure.ScalarPool.MainBucket, limits);

                            case ConditioningCntrlType.ARESG2_CNDCNTRLTYPE_STRESS_CONTROL:
                                return new ConditioningStressControl(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case ConditioningCntrlType.AutoTrim:
                                return new ConditioningAutoTrim(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            default:
                                return null;
                        }

                    case ProcedureType.Other:
                        switch ((OtherRampType)procedure.RampType)
                        {
                            case OtherRampType.Axial:
                                return new OtherAxial(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OtherRampType.Extensional:
                                return new OtherExtensional(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OtherRampType.TemperatureRampIsoForce:
                                return new OtherTemperatureRampIsoForce(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OtherRampType.TemperatureRampIsoStrain:
                                return new OtherTemperatureRampIsoStrain(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OtherRampType.ArbitraryWave:
                                return new OtherArbitraryWave(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OtherRampType.OWCh:
                                return new OtherOWCh(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OtherRampType.DETA:
                                return new OtherDETA(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            case OtherRampType.DetaDma:
                                return new OtherDETADMA(doc, procedure.ScalarPool.MainBucket, limits, Instrument);

                            default:
                                return null;
                        }

                    // Same rule as in express mode: only the simple-step end type gives a view,
                    // and other end types reach the final null return.
                    case ProcedureType.EndOfTest:
                        EndOfTestType ettype = (EndOfTestType)procedure.RampType;
                        switch (ettype)
                        {
                            case EndOfTestType.ARESG2_ENDTYPE_SIMPLE_STEP:
                                return new ConditioningEndOfTest(doc, procedure.ScalarPool.MainBucket, limits, Instrument);
                        }
                        break;
                }
            }
            // Reached when a procedure type is not listed in the active switch, or when an
            // end-of-test type other than simple step breaks out of it.
            return null;
        }


        #endregion

        #region MainApp commands

        /// <summary>
        /// Wraps the menu-state update so that an exception never reaches the host. The failure is
        /// reported as an error notification with the command name and message, which opens a
        /// dialog because the level is Error. The command then counts as unhandled.
        /// </summary>
        public bool TweakMenuItem(MenuItemWrapper mi)
        {
            try
            {
                return TweakMenuItemImpl(mi);
            }

            catch (Exception e)
            {
                var message = "Command: " + mi.MenuCmd + " Message: " + e.Message;
                Notify(NotificationLevel.Error, TartInstrError.ErrorTweakingMenu, message);   
                return false;
            }                    
        } 

        /// <summary>
        /// Sets Enabled, Visible and, for the setup commands, Checked on the commands this
        /// instrument knows, and returns true for them. Any other command returns false, so the
        /// host keeps its own state for it.
        /// </summary>
        private bool TweakMenuItemImpl(MenuItemWrapper mi) 
        {
            bool bHandled = false;
            // ActiveDoc can be null when no document is open, so the calibration-result cases
            // check curDoc before they use it.
            var curDoc = (_mainApp as IDocViewApp).ActiveDoc;

            switch (mi.MenuCmd)
            {
                case "FileSetupExperiment":
                    // Visible is computed from the Enabled value the item arrives with, before the
                    // next line overwrites Enabled. Swapping the two lines would tie visibility to
                    // the instrument check instead.
                    mi.Visible = mi.Enabled && !IsDMA;
                    mi.Enabled = Instrument != null && Instrument.CanCreateExperiments;
                    bHandled = true;
                    break;

                case "FileSetupMultiStep":
                    // The multi-step and single-step items take opposite Checked values from the
                    // same IsSimpleStep flag, so exactly one of them is checked.
                    mi.Visible = mi.Enabled && IsDMA;
                    mi.Checked = !_aresG3Instrument.IsSimpleStep;
                    mi.Enabled = Instrument != null && Instrument.CanCreateExperiments;
                    bHandled = true;
                    break;

                case "FileSetupSingleStep":
                    mi.Visible = mi.Enabled && IsDMA;
                    mi.Checked = _aresG3Instrument.IsSimpleStep;
                    mi.Enabled = Instrument != null && Instrument.CanCreateExperiments;
                    bHandled = true;
                    break;

                case "ControlHold":
                    mi.Visible = _aresG3Instrument.IsOnline;
                    // bug fix for #34761: close the Pause button for users who don't have
                    // permission to pause an on-going test. The setting is "HoldAndResumeTestSetting".
                    // The design is based on assumption that permission match with InstrScriptState.CanPause.
                    // #361: make this visible in all levels, InstrScriptState.CanPause ties to 
                    //       HoldAndResumeTestSetting anyway so we're ok to open it
                    if (_aresG3Instrument.IsBusy)
                        mi.Enabled = false;
                    else
                    {
                        // The item is enabled only when the instrument is not busy, the run state
                        // is Paused and the script state reports CanPause. HandleCmd runs
                        // PauseTest for this command in the Paused state.
                        if (_aresG3Instrument.RunState == RunState.Paused)
                            mi.Enabled = _aresG3Instrument.InstrScriptState.CanPause;
                        else
                            mi.Enabled = false;
                    }                        
                    bHandled = true;
                    break;

                case "ControlResume":
                    mi.Visible = _aresG3Instrument.IsOnline;
                    if (_aresG3Instrument.IsBusy)
                        mi.Enabled = false;
                    else
                    {
                        // Resume is enabled only in the Holding state and only while the
                        // instrument is not busy, the same state in which HandleCmd's ControlHold
                        // case calls ResumeTest.
                        if (_aresG3Instrument.RunState == RunState.Holding)
                            mi.Enabled = true;
                        else
                            mi.Enabled = false;
                    }                        
                    bHandled = true;
                    break;

                case "ResetInstrument":
                    // Reset is blocked only while a run is in progress; Idle, Paused and Holding
                    // all allow it.
                    mi.Enabled = !(_aresG3Instrument.RunState == RunState.Running);
                    bHandled = true;
                    break;
                
                case "ZeroMotor":
                    // Zeroing the motor needs all three conditions at once: online, idle and
                    // master. An offline wrapper therefore never enables it.
                    mi.Enabled = _aresG3Instrument.IsOnline && 
                                _aresG3Instrument.RunState == RunState.Idle && 
                                _aresG3Instrument.IsMaster;
                    bHandled = true;
                    break;

                case "GotoNext":
                    // Without a transducer control the item is always disabled. With one, it needs
                    // both Guardian settings, an available state, CanUserCalibrate and no cached
                    // jam-vector test. For example, during a transducer calibration
                    // bStateAvailable is false, whatever CanSkip says.
                    if (_aresG3Instrument.TransducerControl != null)
                    {
                        // bug :34049 - single wave & transducer fault calibration is available while acq is running.
                        // the new goto next decision code is: an activity is running or the procedure is skippable
                        bool bStateAvailable = _aresG3Instrument.Activity != RheologyInstrumentActivity.TransducerCalibration && // something is doing trducer cal
                            (_aresG3Instrument.InstrScriptState.CanSkip || // instrument says we can skip
                            _aresG3Instrument.TransducerControl.XducerStatus == XDucerStatusDef.Fault); // transducer is faulted
                            // The permission check comes first, so a user who lacks either setting
                            // sees the item disabled even when the instrument state would allow
                            // skipping.
                            if (
                                !(CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSetting) &&
                                  CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(
                                      SettingConstants.Modify_SaveProceduresSetting)))
                                mi.Enabled = false;

                            else
                                mi.Enabled = (bStateAvailable && _aresG3Instrument.CanUserCalibrate &&
                                              !_aresG3Instrument.JamVector.CheckTestCached());
                    }
                    else
                        mi.Enabled = false;

                    bHandled = true;
                    break;

                case "Override":
                    // Override needs both Guardian settings, and then the script state's
                    // CanOverride together with CanUserCalibrate.
                    if (!(CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.ModifyRunningMethodSetting) &&
                          CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.Modify_SaveProceduresSetting)))
                        mi.Enabled = false;
                    else
                            mi.Enabled = _aresG3Instrument.InstrScriptState.CanOverride &&
                                         _aresG3Instrument.CanUserCalibrate;
                    // On a DMA the item is visible exactly when it is enabled. On other
                    // instruments its visibility stays as the host set it.
                    if (IsDMA) // hilight in the DMA case
                        mi.Visible = mi.Enabled;
                    bHandled = true;
                    break;

                case "AbortAcq":
                    mi.Enabled = (_aresG3Instrument.RunState == RunState.Paused); // enabled only if it's paused
                    bHandled = true;
                    break;

                case "IsePause":
                case "IseResume":
                case "BulkTransfer":
                case "DataAppend":
                    // User levels are compared as integers, and lower values pass, so Service and
                    // any lower-numbered level qualify. All four commands also need the instrument
                    // to be online.
                    mi.Enabled = (int)_aresG3Instrument.UserLevel <= (int)UserLevels.Service && 
                                    Instrument.IsOnline;
                    bHandled = true;
                    break;

                case "CalibrateFilterResults":
                case "CalibrateADGainResults":
                    // These two result commands are always hidden, although HandleCmdImpl still
                    // has cases that run them if they are invoked.
                    mi.Visible = false;
                    bHandled = true;
                    break;

                // bug: 33308 - the sequence shouldn't turn off access
                case "CalibratePhaseResults":
                    // The null check short-circuits before AresCalFactory is called. The last
                    // argument is false for the standard phase calculation and true for the OSP
                    // one on the next case.
                    mi.Enabled = curDoc != null && AresCalFactory.CanDoPhaseCalCalc(Instrument, curDoc, false);
                    bHandled = true;
                    break;

                case "CalibrateOSPPhaseResults":
                    mi.Enabled = curDoc != null && AresCalFactory.CanDoPhaseCalCalc(Instrument, curDoc, true);
                    bHandled = true;
                    break;

                case "CalibrateOSPForcePos":
                    mi.Enabled = (curDoc != null && AresCalFactory.CanDoOspForcePosCal(Instrument, curDoc));
                    bHandled = true;
                    break;

                case "AnalyzeDMAForcePosData":
                    mi.Enabled = (curDoc != null && AresCalFactory.CanDoDMAForcePosCal(Instrument, curDoc));
                    bHandled = true;
                    break;

                case "AnalyzeDMAInertiaPhaseData":
                    mi.Enabled = (curDoc != null && AresCalFactory.CanDoDMAInertiaPhaseCal(Instrument, curDoc));
                    bHandled = true;
                    break;

                case "AnalyzeDMAEncoderCorrData":
                    mi.Enabled = (curDoc != null && AresCalFactory.CanDoDMAEncoderCorrCalc(Instrument, curDoc));
                    bHandled = true;
                    break;

                case "CalibrateLoadFile":
                    // Loading a calibration file is always disabled here, although HandleCmdImpl
                    // still routes the command to AresCalFactory.LoadAresCalFile.
                    mi.Enabled = false;
                    bHandled = true;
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
                    // Each calibration command starts disabled and needs GuardianCanCalibrate. If
                    // the instrument is idle, not busy and user-calibratable, it is enabled only
                    // when also online and master. Otherwise a Developer user level enables it.
                    // Examples: a running instrument with a developer user gives enabled; an idle
                    // but offline instrument gives disabled even for a developer, because the
                    // first branch was taken.
                    mi.Enabled = false;
                    if (CalroVex.Utils.MainApp.App.GuardianCanCalibrate)
                    {
                        if (Instrument.RunState == RunState.Idle &&
                            !Instrument.IsBusy && Instrument.CanUserCalibrate)
                        {
                            if (Instrument.IsOnline && Instrument.IsMaster)
                            {
                                mi.Enabled = true;
                            }
                        }
                        else
                        {
                            if (Instrument.UserLevel == UserLevels.Developer)
                                mi.Enabled = true;
                        }
                    }
                    bHandled = true;
                    break;

                case "InstrumentSetup":
                    // Visible only for an instrument that implements IRealTimeProvider and allows
                    // service calibration. Enabled mirrors Visible, so a hidden item is never
                    // enabled.
                    mi.Visible = Instrument is IRealTimeProvider && Instrument.CanServiceCalibrate;
                    mi.Enabled = mi.Visible;
                    bHandled = true;
                    break;

                case "CalibrateDSP":
                    mi.Enabled = false;
                    mi.Visible = false;
                    bHandled = true;
                    break;

                case "AresG2Config":
                    mi.Enabled = false;
                    // Configuration needs an instrument that is not busy, is online and is master;
                    // in any other case the item stays at the false set just above.
                    if (!Instrument.IsBusy && Instrument.IsOnline && Instrument.IsMaster)
                    {
                        mi.Enabled = true;
                    }
                    bHandled = true;
                    break;

                case "CreepPreTest":
                    mi.Enabled = false;
                    // The creep pre-test needs the same three conditions as AresG2Config, plus
                    // CanUserCalibrate.
                    if (!Instrument.IsBusy && Instrument.IsOnline && Instrument.IsMaster &&
                        Instrument.CanUserCalibrate)
                    {
                        mi.Enabled = true;
                    }
                    bHandled = true;
                    break;

                case "StartManualOscillation":
                    // Start and end are mutually exclusive through the ManualOscillationCritical
                    // activity. Both need the instrument not busy, not running and online, so
                    // outside those conditions neither is enabled.
                    mi.Enabled = !_aresG3Instrument.IsBusy && !_aresG3Instrument.IsRunning && _aresG3Instrument.IsOnline &&
                                !(_aresG3Instrument.Activity ==RheologyInstrumentActivity.ManualOscillationCritical);
                    bHandled = true;
                    break;

                case "EndManualOscillation":
                    mi.Enabled = !_aresG3Instrument.IsBusy && !_aresG3Instrument.IsRunning && _aresG3Instrument.IsOnline &&
                                _aresG3Instrument.Activity == RheologyInstrumentActivity.ManualOscillationCritical;
                    bHandled = true;
                    break;

                case "ClampChange":
                    // Clamp change and the calibration panel apply to DMA instruments only. Clamp
                    // change is also blocked while a run is in progress.
                    mi.Enabled = IsDMA && _aresG3Instrument.IsOnline &&
                                !_aresG3Instrument.IsRunning && _aresG3Instrument.IsMaster;
                    bHandled = true;
                    break;

                case "InstrumentCalPanel":
                    mi.Enabled = IsDMA && _aresG3Instrument.IsOnline &&
                                _aresG3Instrument.IsMaster;
                    bHandled = true;
                    break;

                case "ViewDSPLog":
                    mi.Enabled = _aresG3Instrument.IsOnline;
                    bHandled = true;
                    break;

                case "ViewTDBSave":
                    var scName = mi.MenuCmd == "ViewDSPLog"
                        ? TartScalarIds.OptionDSPCmdLog
                        : TartScalarIds.OptionTDBSave;
                    // Enabled only when the active document is a results document with options,
                    // its results are inferred as Complete, and its main option bucket contains
                    // the selected scalar.
                    mi.Enabled = false;
                    var activeTri = curDoc as IResultsDoc;
                    if (activeTri != null)
                    {
                        if (activeTri.Options != null)
                            if (activeTri.Results.InferredRunningState == RunningState.Complete)
                                if (activeTri.Options.ScalarPool.MainBucket.Contains(scName))
                                    mi.Enabled = true;
                    }
                    bHandled = true;
                    break;


                case "DownloadLogArchive":
                    mi.Enabled = _aresG3Instrument.IsOnline;
                    bHandled = true;
                    break;

                case "DMAClampWiz":
                    // The clamp wizard is DMA-only, must not be running, needs master control and
                    // the same geometry-creation setting that GeometryNew uses.
                    mi.Enabled = IsDMA && !_aresG3Instrument.IsRunning && _aresG3Instrument.IsMaster &&
                        CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSetting);
                    bHandled = true;
                    break;

                case "GeometryNew":
                    // Can only create a new geometry if capability says so.
                    mi.Enabled = CalroVex.Utils.MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CanCreateGeometriesSetting);
                    // Visibility follows the Guardian setting, so users who may not create
                    // geometries do not see the command at all.
                    mi.Visible = mi.Enabled;
                    bHandled = true;   
                    break;

                case "DoSkip":
                    mi.Enabled = false;
                    mi.Visible = false;
                    bHandled = true;
                    break;

                case "RunISEScript":
                    // Always visible; only the enabled state depends on whether the launcher can
                    // run a script.
                    mi.Enabled = ISEScriptLauncher.CanRunScript();
                    mi.Visible = true;
                    bHandled = true;
                    break;

                case "DownloadData":
                    // Visible only while online; whether a transfer is possible is left to
                    // LastTestHandler.
                    mi.Enabled = LastTestHandler.CanTransfer(_aresG3Instrument);
                    mi.Visible = _aresG3Instrument.IsOnline;
                    bHandled = true;
                    break;

                case "ConvertG2":
                    // Searches the running processes by name, so the converter can be launched
                    // from this menu only while no process of that name exists. HandleCmdImpl
                    // repeats the same check before it starts one.
                    var process = Process.GetProcesses().FirstOrDefault(x => x.ProcessName == "AresG2ToG3ConverterApp");
                    mi.Enabled = process == null;
                    mi.Visible = true;
                    bHandled = true;
                    break;

            }
            return bHandled;
        }            

        /// <summary>
        /// Commands given as plain strings are never handled here; only the MenuItemWrapper
        /// overload dispatches commands.
        /// </summary>
        public bool HandleCmd(string command, string opt)
        {
               return false;
        }
        /// <summary>
        /// Same protection as TweakMenuItem: an exception from a command becomes an error
        /// notification with the ErrorHandlingCmd code and a false result.
        /// </summary>
        public bool HandleCmd(MenuItemWrapper mi)
        {
            try
            {
                return HandleCmdImpl(mi);
            }

            catch (Exception e)
            {
                var message = "Command: " + mi.MenuCmd + " Message: " + e.Message;
                Notify(NotificationLevel.Error, TartInstrError.ErrorHandlingCmd, message);
                return false;
            }
        }

        /// <summary>
        /// Runs the chosen command and returns true for every listed case, because bHandled starts
        /// true; only the default case returns false. Without an instrument every command is
        /// reported as unhandled.
        /// </summary>
        public bool HandleCmdImpl(MenuItemWrapper mi)
        {
            if (_aresG3Instrument == null)
                return false;

            IAppDoc curDoc = (_mainApp as IDocViewApp).ActiveDoc;
            bool bHandled = true;

            switch (mi.MenuCmd)
            {
                // The user has chosen multi step from the set up bucket.
                // Therefor we need to set the file menu set to multi-step.
                case "FileSetupMultiStep":
                    // If the instrument is already in multi-step mode, the command only ensures
                    // the Experiments context. Otherwise it switches mode, ensures the context,
                    // sends the setup command again and then resets the mode from the views of the
                    // active document. When the context was not Experiments, two setup commands
                    // are sent.
                    if (!_aresG3Instrument.IsSimpleStep)
                    {
                        // set up experiment can be called multiple times.
                        // If we don't think we are in experiment modal
                        // we should clean things up send command to do full
                        // set up experiments. If we are then things are 
                        // good and we don't need to switch
                        SetUpExperimentsIfNecessary();
                        break;
                    }

                    _aresG3Instrument.SetSimpleStepMode(false);

                    SetUpExperimentsIfNecessary();
                    // This will bring up a solitary view onto the 
                    // package with the complicated set up.
                    SendFileSetupExperimentCommand();
                    
                    // Reads ActiveDoc again instead of using curDoc, because the setup command can
                    // change the active document; a null document throws here and HandleCmd
                    // catches it.
                    SetSimpleMultiStepFromView(((_mainApp as IDocViewApp).ActiveDoc));
                    break;

                // The user has chosen single step from the set up bucket.
                // Therefor we need to set the file menu set to single-step.
                case "FileSetupSingleStep":
                    if (_aresG3Instrument.IsSimpleStep)
                    {
                        // set up experiment can be called multiple times.
                        // If we don't think we are in experiment modal
                        // we should clean things up send command to do full
                        // set up experiments. If we are then things are 
                        // good and we don't need to switch
                        SetUpExperimentsIfNecessary();
                        break;
                    }

                    // The mirror of the multi-step case: it switches to simple-step mode only when
                    // not already in it, and then follows the same setup sequence.
                    _aresG3Instrument.SetSimpleStepMode(true);

                    SetUpExperimentsIfNecessary();
                    // This will bring up a solitary view onto the 
                    // package with the complicated set up.
                    SendFileSetupExperimentCommand();

                    SetSimpleMultiStepFromView(((_mainApp as IDocViewApp).ActiveDoc));
                        
                    break;

                case "ControlHold":
                    // A single command covers both directions: Holding leads to ResumeTest and
                    // Paused leads to PauseTest, and any other state does nothing.
                    if (_aresG3Instrument.RunState == RunState.Holding) // this is in resume state, let's resume
                        _aresG3Instrument.ResumeTest();
                    else if (_aresG3Instrument.RunState == RunState.Paused)
                        _aresG3Instrument.PauseTest();
                    break;

                case "ResetInstrument":
                    _aresG3Instrument.Reset();
                    break;

                case "GotoNext":
                    _aresG3Instrument.GoToNext();
                    break;

                case "Override":
                    // Override catches its own exceptions and writes them to the trace before
                    // notifying, so this command still returns true. Exceptions from other
                    // commands reach HandleCmd, which returns false.
                    try
                    {
                        _aresG3Instrument.Override();
                    }

                    catch (Exception ex)
                    {
                        Trace.WriteLine("MenuCmdList.Override exception:" + ex.Message);
                        Notify(NotificationLevel.Error, TartInstrError.ErrorHandlingCmd, "Command: " + mi.MenuCmd + " Message: " + ex.Message);
                    }
                    break;

                case "ControlResume":
                    _aresG3Instrument.ResumeTest();
                    break;

                case "AbortAcq":
                    _aresG3Instrument.EndAcq();
                    break;

                case "IsePause":
                    // MacroMgr comes from the static import of MacroManager at the top of the
                    // file.
                    MacroMgr.Foo();
                    break;

                case "IseResume":
                    MacroMgr.Bar();
                    break;

                case "ZeroMotor":
                    _aresG3Instrument.MotorControl.DoCmd(MotorControlCmd.ZeroMotor);
                    break;

                case "CreepPreTest":
                    CreepPreTestForm.DoCreepPretest(_aresG3Instrument, curDoc);
                    break;

                case "AresToolExpansionCal":
                    // The calibration document manager takes the document type as an int, so each
                    // AresCalDocType value is cast before the call.
                    _calDocMgr.ShowDocument((int)AresCalDocType.ToolExpansion);
                    break;

                case "RSAToolMassCal":
                    _calDocMgr.ShowDocument((int)AresCalDocType.ToolMass);
                    break;
                case "CalibratePhaseResults":
                    // Most calibration calls take the main form as their owner window, together
                    // with the instrument; the result calculations also take the active document.
                    AresCalFactory.DoPhaseCalCalc(_mainApp.MainForm, _aresG3Instrument, curDoc);
                    break;
                case "CalibrateOSPForcePos":
                    AresCalFactory.DoOspForcePosCal(_aresG3Instrument, curDoc);
                    break;
                case "AnalyzeDMAForcePosData":
                    AresCalFactory.DoDMAForcePosAnalysis(_aresG3Instrument, curDoc);
                    break;
                case "AnalyzeDMAInertiaPhaseData":
                    AresCalFactory.DoDMAInertiaPhaseCal(_aresG3Instrument, curDoc);
                    break;
                case "AnalyzeDMAEncoderCorrData":
                    AresCalFactory.DoDMAEncoderCorrCalc(_mainApp.MainForm, _aresG3Instrument, curDoc);
                    break;
                case "CalibrateOSPPhaseResults":
                    AresCalFactory.DoOSPPhaseCalCalc(_mainApp.MainForm, _aresG3Instrument, curDoc);
                    break;
                case "CalibrateFilterResults":
                    AresCalFactory.DoFilterCalCalc(_mainApp.MainForm, _aresG3Instrument, curDoc);
                    break;
                case "CalibrateADGainResults":
                    AresCalFactory.DoADGainCalCalc(_mainApp.MainForm, _aresG3Instrument, curDoc);
                    break;
                case "CalibratePhase":
                    AresCalFactory.DoSteelCal(_mainApp.MainForm, _aresG3Instrument);
                    break;
                case "CalibrateFilter":
                    AresCalFactory.DoFilterCal(_mainApp.MainForm, _aresG3Instrument);
                    break;
                case "CalibrateADGain":
                    AresCalFactory.DoADGainCal(_mainApp.MainForm, _aresG3Instrument);
                    break;
                case "CalibrateRSADeflection":
                    AresCalFactory.DoRSADeflectionCal(_mainApp.MainForm, _aresG3Instrument);
                    break;
                // Toggles the commutation tool window; when the host opens it, CreateToolWindow
                // builds a CommutationCalPanel for this key.
                case "CalibrateCommutation":
                    (_mainApp as IToolWindowHost).ToggleToolWindowViewState("CommutationCalPanel");
                    break;
                case "CalibrateTqNormal":
                    _calDocMgr.ShowDocument((int)AresCalDocType.AresXducerCal);
                    break;   

                case "CalibrateLoadFile":
                    AresCalFactory.LoadAresCalFile(Instrument);
                    break;

                case "CalibrateSaveFile":
                    CalDaemonTester.TestMyCalCodeAsync(_aresG3Instrument.SuperTart).RunSynchronously();
                    break;

                case "CalibrateMapping":
                    AresCalFactory.DoMotorMap(_mainApp.MainForm, _aresG3Instrument);
                    break;
                case "CalibrateImpairments":
                    AresCalFactory.DoImpairments(_mainApp.MainForm, _aresG3Instrument);
                    break;
                case "CalibrateDSP":
                    AresCalFactory.DoDSPCal(_mainApp.MainForm, _aresG3Instrument);
                    break;
                case "CalibrateRestore":
                    AresCalFactory.DoUndoCalMode(_mainApp.MainForm, _aresG3Instrument);
                    break;
                case "CalibrateMotorTq":
                    AresCalFactory.DoMotorTqCal(_mainApp.MainForm, _aresG3Instrument);
                    break;
                case "CalibrateCompliance":
                    // Runs the ARES or the RSA compliance calibration according to the instrument
                    // type. Any other type, AresG3 included, does nothing, but the command still
                    // counts as handled.
                    if (Instrument.InstrType == TartInstrType.AresG2)
                        AresCalFactory.DoAresXdCompliance(_mainApp.MainForm, _aresG3Instrument);
                    else if (Instrument.InstrType == TartInstrType.RSA3)
                        AresCalFactory.DoRSACompliance(_mainApp.MainForm, _aresG3Instrument);
                    break;
                case "CalibrateBathFriction":
                    AresCalFactory.DoAresBathFriction(_mainApp.MainForm, _aresG3Instrument);
                    break;
                case "CalibrateTempOffset":
                    AresCalFactory.DoTempOffset(_mainApp.MainForm, _aresG3Instrument);
                    break;
                // Toggles the ControlScalarPanel tool window, which CreateToolWindow builds as a
                // ControlScalarView over the instrument and the variable preferences.
                case "InstrumentSetup":
                    (_mainApp as IToolWindowHost).ToggleToolWindowViewState("ControlScalarPanel");
                    break;
                case "DataAppend":
                    ZoneDefAppendForm.DoForm(Instrument);
                    break;

                case "ViewDSPLog":
                    TempFileViewer.ViewDSPCmdLog(_aresG3Instrument.SuperTart);
                    break;
                case "ViewTDBSave":
                    var scName = mi.MenuCmd == "ViewDSPLog"
                        ? TartScalarIds.OptionDSPCmdLog
                        : TartScalarIds.OptionTDBSave;
                    mi.Enabled = true;
                    var activeForm = curDoc as IHasOptions;
                    if (activeForm != null)
                    {
                        // The active document has to expose options, and its main bucket has to
                        // contain the scalar; otherwise the command does nothing and still counts
                        // as handled.
                        if (activeForm.Options.ScalarPool.MainBucket.Contains(scName))
                        {
                            var ss = activeForm.Options.ScalarPool.MainBucket[scName].GetString();

                            if (ss != null)
                            {
                                // GetTempFileName creates an empty file with a unique name; the
                                // scalar text is written into it and the file is passed to Notepad
                                // as its only argument.
                                var tempFile = Path.GetTempFileName();
                                using (StreamWriter wr = new StreamWriter(tempFile))
                                {
                                    wr.WriteLine(ss);
                                    wr.Close();
                                }

                                var notepad = new Process();
                                notepad.StartInfo.FileName = "notepad.exe";
                                
                                notepad.StartInfo.Arguments = tempFile;
                                notepad.Start();
                            }
                        }
                    }
                    break;

                case "DownloadLogArchive":
                    DownloadLogArchive.Download();
                    break;

                case "SetOrientationAngle":
                    // Records the motor's current position as the orientation angle: it writes the
                    // value to the item's Parameter with five decimals (12.3456789 becomes
                    // "12.34568") and stores it in the selected geometry.
                    var orientationAngle = _aresG3Instrument.MotorControl.CurrPos;
                    mi.Parameter = orientationAngle.ToString("F5");
                    GeometryAresG3Helper.SetOrientationAngle(_aresG3Instrument.GeometryManager.SelectedGeometry, orientationAngle);
                    bHandled = true;
                    break;

                case "GeometryNew":
                    var inst = this._aresG3Instrument;
                    CalroVex.CommonComponents.SimpleStep.ClampManager.CreateNewClamp(inst);
                    break;

                case "RunISEScript":
                    ISEScriptLauncher.RunScriptFile();
                    break;

                case "DownloadData":
                    LastTestHandler.TransferData(_aresG3Instrument);
                    break;

                case "BulkTransfer":
                    LastTestHandler.BulkTransfer(_aresG3Instrument);
                    break;

                case "ConvertG2":
                    // Starts the converter only when no process with that name is found, by file
                    // name alone, so the executable must be reachable without a path.
                    var process = Process.GetProcesses().FirstOrDefault(x => x.ProcessName == "AresG2ToG3ConverterApp");

                    if (process == null)
                    {
                        var info = new ProcessStartInfo("AresG2ToG3ConverterApp.exe")
                        {
                            UseShellExecute = false,
                            WindowStyle = ProcessWindowStyle.Normal
                        };

                        Process.Start(info);
                    }
                    break;

                default:
                    // Unknown commands return false here, so the host or another consumer can
                    // handle them.
                    bHandled = false;
                    break;
            }
            return bHandled;
        }

        // Both manual procedures and
        // fileMenu set up require the set up procedure to have been run.
        // This function ensures that has been done.
        // Exposed publicly so Wizards can make it happen.
        public void SetUpExperimentsIfNecessary()
        {
            // Sends the setup command only when the application is not already in the Experiments
            // context, so calling this repeatedly costs nothing once the context is active.
            if (!CurrentContextIsExperiments)
            {
                SendFileSetupExperimentCommand();
            }
        }

        private bool CurrentContextIsExperiments
        {
            // Reads the context from the global App and not from _mainApp, and compares it
            // case-sensitively with "Experiments".
            get { return (CalroVex.Utils.MainApp.App as IDocViewApp).CurrentContext == "Experiments"; }
        }

        private bool SendFileSetupExperimentCommand()
        {
            // Routes the command through the application's own command consumer rather than this
            // class's HandleCmd, which has no FileSetupExperiment case.
            return ((CalroVex.Utils.MainApp.App as ICmdConsumer).HandleCmd(new MenuItemWrapper("FileSetupExperiment")));
        }

        /// <summary>
        /// Add the required ARES G2 specific ribbon items to the form's
        /// ribbon and return the form for adding to the CommonApp Ribbon.
        /// </summary>
        public object RibbonAdditions
        {
            get
            {
                // Each read builds a new RibbonForm. The form is shown at zero opacity and hidden
                // again at once, so its ribbon controls get created without ever appearing. The
                // latest form replaces formWithRibbon.
                var ribbonForm = new RibbonForm();
                ribbonForm.Opacity = 0;
                ribbonForm.Show();
                ribbonForm.Hide();

                Divelements.SandRibbon.Ribbon ribbon = ribbonForm.ribbonARESG2;
                this.formWithRibbon = ribbonForm;

                if (ribbon != null)
                {
                    var tabEngineering = ribbon.FindTab("ribbonTabEngineering");
                    var tabInstrument = ribbon.FindTab("InstrumentTab");
                    var AdvancedChunk = ribbon.FindChunk("advancedChunk");

                    // Show the Engineering tab depending on advanced users (Instrument manager)
                    bool showEngineeringTab = _aresG3Instrument.UserLevel <= UserLevels.Service;
                    // Lower user levels carry more rights: Service or below sees the Engineering
                    // tab, and InstrMgr or below sees the advanced chunk of the Instrument tab.
                    bool showInstrumentTab = _aresG3Instrument.UserLevel <= UserLevels.InstrMgr;

                    // The Contains checks make adding and removing idempotent, so running this
                    // again never duplicates or double-removes a tab.
                    if (!showEngineeringTab && ribbon.Tabs.Contains(tabEngineering))
                        ribbon.Tabs.Remove(tabEngineering);
                    else if (showEngineeringTab && !ribbon.Tabs.Contains(tabEngineering))
                        ribbon.Tabs.Add(tabEngineering);

                    // The same add-or-remove rule is applied to the advanced chunk inside the
                    // Instrument tab.
                    if (!showInstrumentTab && tabInstrument.Chunks.Contains(AdvancedChunk))
                        tabInstrument.Chunks.Remove(AdvancedChunk);
                    else if (showInstrumentTab && !tabInstrument.Chunks.Contains(AdvancedChunk))
                        tabInstrument.Chunks.Add(AdvancedChunk);
                }

                // Returns the ribbon itself, not the form; the form stays hidden in formWithRibbon
                // until GetUIRequest closes it.
                return ribbon;
            }

        }

        /// <summary>
        /// Meant to be called repeatedly. Each call makes sure the options page and status bar
        /// exist, ticks every status panel and removes one queued request. Traced sequence: the
        /// first call returns the ribbon; the second finds the queue empty, closes and disposes the
        /// hidden ribbon form and returns null; later calls return null.
        /// </summary>
        public object GetUIRequest()
        {
            object retObj = null;

            //3254 : now called byARESWPTPlotViewControl where we needs InstrumentOptions filled with the desired values
            // Add the option panels while the container MainApp isn't active.
            OptionsDialogAdditions();                 

            // The queue is created only once, so the RibbonAdditions getter (and the hidden form
            // it builds) runs only on the first call.
            if (this.uiRequestQue == null)
            {
                this.uiRequestQue = new List<object>() { RibbonAdditions };
            }

            // Add the StatusBar items while the MainApp isn't active.
            StatusBarAdditions();

            // Only the AresG3StatPanelBase entries are ticked; the plain Ready label has no tick
            // and is skipped.
            for (int i = 0; i < statusBarItems.Count; i++)
            {
                // Tick the status bar items for this instrument.
                var stbItem = statusBarItems[i];
                if (stbItem is AresG3StatPanelBase)
                    (stbItem as AresG3StatPanelBase).Tick();
            }

            if (uiRequestQue.Count == 0 && this.formWithRibbon != null)
            {
                this.formWithRibbon.Close();
                this.formWithRibbon.Dispose();
                this.formWithRibbon = null;
            }

            if (uiRequestQue.Count > 0)
            {
                retObj = uiRequestQue[0];
                uiRequestQue.RemoveAt(0);
            }

            return retObj;
        }

        /// <summary>
        /// Registers one options page per wrapper: the online page for a connected instrument, the
        /// offline page otherwise. If the host is not an IOptionsHost, nothing is added and the
        /// next call tries again.
        /// </summary>
        public void OptionsDialogAdditions()
        {
            var host = _mainApp as IOptionsHost;

            // ConTRIOSOptions no longer used
            if (host != null && options == null)
            {
                if (_aresG3Instrument.IsOnline)
                {
                    options = new AresG3Options(_aresG3Instrument);
                }
                else
                {
                    options = new AresG3OfflineOptions(_aresG3Instrument);
                }

                host.AddOptionItem(options);
            }
        }

        /// <summary>
        /// Runs its setup only while the item list is empty and the host can create status bar
        /// items. An offline instrument gets only the Ready label. If that label cannot be created
        /// and the instrument is offline, the list stays empty and setup is repeated on the next
        /// call; the images, already loaded, are not reloaded.
        /// </summary>
        public void StatusBarAdditions()
        {
            var host = _mainApp as IStatusBarHost;

            if (host != null && statusBarItems.Count == 0)
            {
                var label = host.CreateNewStatusBarItem(StatusBarItem.StbLabel) as IStatusBarLabel;
                if (label != null)
                {
                    // LocalizeMeTag
                    label.Text = Resources.TartUIWrapper_StatusBarAdditions_Ready_;
                    statusBarItems.Add(label);
                }

                // Setup the images for the status bar panels.
                if (statBarImages == null)
                {
                    statBarImages = new ImageList { ColorDepth = ColorDepth.Depth32Bit };

                    // Each name is loaded as an .ico manifest resource; a missing resource is
                    // written to the trace and skipped, so the image list then has fewer entries
                    // than names.
                    string[] imgNames = new string[] {"clock", "instrument", "error", "question",
                                            "warning", "disk_blue_information", "disk_blue_error",
                                            "gear_run", "gear_pause", "gear_stop", "thermometer",
                                            "red", "green", "yellow", "blue", "white"};
                    foreach(var imgName in imgNames) {
                        // For example, "clock" is looked up as
                        // "CalroVex.Rheology.ARES.TartUI.Resources.clock.ico" in the executing
                        // assembly.
                        var imgStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CalroVex.Rheology.ARES.TartUI.Resources." + imgName + ".ico");
                        if (imgStream != null)
                            statBarImages.Images.Add(new Bitmap(imgStream));
                        else                        
                            Trace.WriteLine("Missing resource: "+imgName);
                    }
                }

                // Add individual status bar items and share the same
                // image collection.
                if (_aresG3Instrument.IsOnline)
                {
                    // Online instruments get eleven panels after the Ready label; the client ID
                    // and temperature panels also take the user level.
                    statusBarItems.Add(new ClientIDPanel(_aresG3Instrument.UserLevel, host.CreateNewStatusBarItem(StatusBarItem.StbLabel) as IStatusBarLabel));
                    statusBarItems.Add(new ClockStatPanel(host.CreateNewStatusBarItem(StatusBarItem.StbLabel) as IStatusBarLabel));
                    statusBarItems.Add(new InstrStatPanel(host.CreateNewStatusBarItem(StatusBarItem.StbLabel) as IStatusBarLabel));
                    statusBarItems.Add(new ActiveOptPanel(host.CreateNewStatusBarItem(StatusBarItem.StbLabel) as IStatusBarLabel));
                    statusBarItems.Add(new XducerPanel(host.CreateNewStatusBarItem(StatusBarItem.StbLabel) as IStatusBarLabel));
                    statusBarItems.Add(new ZoneCountPanel(host.CreateNewStatusBarItem(StatusBarItem.StbLabel) as IStatusBarLabel, StatPanelImage.Invalid));
                    statusBarItems.Add(new PointCountPanel(host.CreateNewStatusBarItem(StatusBarItem.StbLabel) as IStatusBarLabel, StatPanelImage.Invalid));
                    statusBarItems.Add(new TempStatPanel(_aresG3Instrument.UserLevel ,host.CreateNewStatusBarItem(StatusBarItem.StbLabel) as IStatusBarLabel));
                    statusBarItems.Add(new AcqOpPanel(host.CreateNewStatusBarItem(StatusBarItem.StbLabel) as IStatusBarLabel));
                    statusBarItems.Add(new MotOpPanel(host.CreateNewStatusBarItem(StatusBarItem.StbLabel) as IStatusBarLabel));
                    statusBarItems.Add(new GapOpPanel(host.CreateNewStatusBarItem(StatusBarItem.StbLabel) as IStatusBarLabel));
                }

                // Add the images to the describable panels and attach
                // to the status bar.
                for (int i = 0; i < statusBarItems.Count; i++)
                {
                    // Each instrument panel gets the instrument and the shared images and is added
                    // in the centre area. Any other status bar item, here the Ready label, is
                    // added at the beginning.
                    var statusBarItem = statusBarItems[i];

                    // Show and add the panel describable objects
                    if (statusBarItem is AresG3StatPanelBase)
                    {
                        // Add the status bar images to the panels. (Assuming only one image)
                        (statusBarItem as AresG3StatPanelBase).Instrument = _aresG3Instrument;
                        (statusBarItem as AresG3StatPanelBase).Images = statBarImages;
                        ((statusBarItem as AresG3StatPanelBase).TheLabel as IStatusBarItem).Add(StatusBarPosition.StatusBarItemCenter);
                    }

                        // Show any generic status bar items at the beginning (left side).
                    else if (statusBarItem is IStatusBarItem)
                    {
                        (statusBarItem as IStatusBarItem).Add(StatusBarPosition.StatusBarItemBegin);
                    }
                }
            }
        }

        // The preferred capability is for the AppView to provide its own scalar editor, but we're relying upon 
        // instrument AppSpecs to be doing the trick to resolve that over time; there may be a case in some 
        // subsequent release here when we need to create an AppView class that doesn't yet exist; at minimum, they're 
        // all using the RheologyDocViewBase, but there's no "IRheologyVariablesEditor" or similar that can be used to 
        // acquire the IVariablesEditor on all supported procedures.
        public IWpfFormScalarExtracter GetScalarExtracter(ScalarPool scalars, IVariablesHandler variablesHandler)
        {
            // Returns a new extracter on each call, bound to the given scalars and variables
            // handler; it keeps no state between calls.
            return new WpfFormScalarExtracter(scalars, variablesHandler);
        }

        // Set the simple mulitstep property from the view.
        // We assume that if a multiStep exists for this document we are doing
        // a multistep.
        private void SetSimpleMultiStepFromView(IAppDoc doc)
        {
            // Scans the document's views and sets the flag when any of them is an XcvMulti view;
            // with no views the flag stays false.
            bool bIsMultiStep = false;

            foreach (IAppViewSettings settings in doc.Views)
            {
                var type = (AppViewType) settings.Type;

                if (type == AppViewType.XcvMulti)
                    bIsMultiStep = true;
            }


            _aresG3Instrument.SetSimpleStepMode(bIsMultiStep);
        }
        #endregion IMainApp

        /// <summary>
        /// No form is ever loaded by name here; the result is always null.
        /// </summary>
        public object LoadXAMLFormFromName(string fileName)
        {
            return null;
        }

        // Where the actual instrument type gets specified.
        public static TartInstrType GetTartInstrumentType(bool isOffLine)
        {
            if (isOffLine)
                return TartInstrType.AresG3Offline;

            return TartInstrType.AresG3;
        }

        public string InstrumentName
        {
            // Uses the type fixed at construction, so an offline wrapper reports the offline
            // type's name.
            get { return TartInstrumentBase.GetInstrumentTypeName(_tartType); }
        }

        public CalroVex.CommonComponents.TartUI.FirmwareUpdate.IAresCodeSynch Synch
        {
            get { return _aresCodeSynch; }
        }

        public IAresCalDocMgr CalDocMgr
        {
            get { return _calDocMgr; }
        }

        public Panel CalibrationFilePanel
        {
            // Builds a new panel over the calibration document manager on each read.
            get { return new CalibrationsListPanel(CalDocMgr); }
        }

        public IAppViewFactory AppViewFactory
        {
            // Returns a new factory on each read.
            get { return new AresG3AppViewFactory(); }
        }


        public ITartInstrument Instrument { get { return _aresG3Instrument; } }

        /// <summary>
        /// True for any G2 or G3 type, online or offline; RSA and DMA types return false.
        /// </summary>
        public bool IsAres { get { return IsAresG2 || IsAresG3; } }
        public bool IsAresG2
        {
            get
            {
                return _aresG3Instrument.InstrType == TartInstrType.AresG2 || 
                    _aresG3Instrument.InstrType == TartInstrType.AresG2Offline;
            }
        }

        public bool IsAresG3
        {
            get
            {
                return _aresG3Instrument.InstrType == TartInstrType.AresG3 ||
                    _aresG3Instrument.InstrType == TartInstrType.AresG3Offline;
            }
        }

        public bool IsRSA
        {
            get
            {
                return _aresG3Instrument.InstrType == TartInstrType.RSA3 ||
                    _aresG3Instrument.InstrType == TartInstrType.RSA3Offline;
            }
        }

        /// <summary>
        /// Both DMA types count, so the DMA-only menu rules apply offline as well; those items
        /// still need IsOnline where the rule checks it.
        /// </summary>
        public bool IsDMA
        {
            get
            {
                return _aresG3Instrument.InstrType == TartInstrType.DMA3 ||
                    _aresG3Instrument.InstrType == TartInstrType.DMA3Offline;
            }
        }

        /// <summary>
        /// Runs the named script through a new code wrapper for this instrument and reports success
        /// whatever the script did.
        /// </summary>
        public bool DoScript(string methodName)
        {
            var test = new AresG3CodeWrapper(_aresG3Instrument);
            test.DoScript(methodName);
            return true;
        }

        public void QueryUpdate()
        {
            // The update check runs once: the flag is cleared before notifying, so later calls do
            // nothing even if the update could not be applied this time.
            if (requestEmbeddedUpdate)
            {
                if (_aresCodeSynch.IsUpdateAvailable)
                {
                    requestEmbeddedUpdate = false;
                    _aresCodeSynch.NotifyMsg();

                    // A kernel update is handed to the callback given to the constructor, and a
                    // component-only update is applied directly. For example, an online master at
                    // idle with a kernel update goes to the callback; a Paused instrument only
                    // gets the notification and is never asked again.
                    if (CanFirmwareBeUpdated)
                    {
                        if (_aresCodeSynch.IsKernalUpdateAvailable)
                        {
                            _queryUpdateFunc(_aresCodeSynch);
                        }
                        else if (_aresCodeSynch.IsComponentUpdateAvailable)
                        {
                            _aresCodeSynch.DoPICUpdate();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Set in the constructor; CreateToolWindow reads its VariablePreferences for the real-time
        /// and control scalar panels.
        /// </summary>
        public IVariablesHandler VariablesHandler { get; set; }

        /// <summary>
        /// Returns null unless capture is enabled, the camera tool window is open and a camera
        /// panel exists; the copy itself comes from the shared panel.
        /// </summary>
        public Image CreateCopyOfLastCapturedImage()
        {
            Image image = null;
            if (this.CaptureEnabled && 
                (_mainApp as IToolWindowHost).ToolWindowPresent("CameraPanel") &&
                _cameraPanel != null)
            { 
                image = _cameraPanel.CreateCopyOfLastCapturedImage();
            }

            return image;
        }

        // Implemented in ITartUI
        public Panel ImageControlPanel
        {
            // Builds the shared camera panel when none exists or its display panel is disposed,
            // and returns the display panel only in that case; when a live panel already exists,
            // the result is null.
            get
            {
                Panel panel = null;
                if (_cameraPanel == null || _cameraPanel.DisplayPanel.IsDisposed)
                {
                    var ovenControl = _aresG3Instrument.TempControl as IOvenCameraControl;
                    _cameraPanel = new CalroVex.CommonComponents.RheologyGeneralUI.CameraPanel(ovenControl);
                    if (_cameraPanel != null)
                    {
                        panel = _cameraPanel.DisplayPanel;
                        // A capture request made before the panel existed is applied to the new
                        // panel here.
                        if (DelayCaptureEnabled)
                            _cameraPanel.CaptureEnabled = true;
                    }
                }
                return panel;
            }
        }

        public bool DelayCaptureEnabled
        {
            get { return delayCaptureEnable; }
            set { this.delayCaptureEnable = value; }
        }

        public bool CaptureEnabled
        {
            get
            {
                // Reports false when the camera tool window is closed, even if a panel object
                // still exists.
                bool retVal = false;
                if ((_mainApp as IToolWindowHost).ToolWindowPresent("CameraPanel") && _cameraPanel != null)
                {
                    retVal = _cameraPanel.CaptureEnabled;
                }
                return retVal;
            }
            set
            {
                // Enabling capture opens the camera tool window if it is closed. The request is
                // always stored in the delay flag, and it reaches the panel at once only if the
                // window is present and a panel exists; otherwise the next panel built picks it
                // up.
                if (value)
                {
                    if(!(_mainApp as IToolWindowHost).ToolWindowPresent("CameraPanel"))
                        (_mainApp as IToolWindowHost).ShowToolWindow("CameraPanel");
                }

                this.DelayCaptureEnabled = value;
                if ((_mainApp as IToolWindowHost).ToolWindowPresent("CameraPanel") && _cameraPanel != null)
                {
                    _cameraPanel.CaptureEnabled = value;
                }
            }
        }

        /// <summary>
        /// Does nothing; options changes have no effect on this wrapper.
        /// </summary>
        public void UpdateOptions(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.Options optionsIn)
        {
        }
        #endregion Interface implementation

        #region IARESG3TartUI Members

        // Helper function to return an ErrorCode offset by the base constant
        private ushort ToErrorCode(TartInstrError tartErr)
        {
            // Adds the client base to the enum value; for example, an error value of 12 becomes
            // 29012, truncated to 16 bits.
            return (ushort)((int)tartErr + AresG2ClientErrorBase);
        }

        // Helper function to transform a tart instrument error code to a string along
        // with an informative title. The title is based on the instrument name.
        private string ToErrorCodeString(TartInstrError tartErr)
        {
            // Look for the first successful match
            var str = Resources.ResourceManager.GetString("TartInstrError_" + tartErr);
            if (str == null)
                return ToErrorCodeString(TartInstrError.None);

            return String.Format("{0} {1}: {2}", InstrumentName,
                                 Resources.AresG2Client,
                                 str);
        }


        public object GetCalibrationForm(string calFormName)
        {
            throw new NotImplementedException();
        }

        public object LoadXAMLFormFromProcedure(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            // Forwards to the ARES dispatcher, which picks the view from the procedure type, ramp
            // type and express mode.
            return LoadXAMLFormFromProcedureForARES(doc, procedure, limits); // 29168 : added
        }

        public void PushLimitsIntoNewForms(List<CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ILimitsPool> limits, System.Windows.Controls.UserControl view)
        {
            // Only BaseView instances take limits; any other control is left as it is.
            if (view is BaseView)
            {
                var theView = view as BaseView;
                theView.ViewModel.Limits = limits;
            }
        }

        public object LoadXAMLClickButtonControl(IResultsDoc doc, ScalarPool bucket, ILimitsPool limits)
        {
            throw new NotImplementedException();
        }

        public void InfoMsg(AresInfoMsg msg)
        {
            // Same as the two-argument form with no detail text, so only the resource text is
            // shown.
            InfoMsg(msg, null);
        }

        /// <summary>
        /// The resource key is "AresInfoMsg_" plus the enum name; detail text is appended after " :
        /// ". The code is 29500 plus the message value, and a Note-level notification without a
        /// forced dialog goes to the no-dialog path. For example, message value 3 with detail "x"
        /// gives code 29503 and the text "&lt;resource&gt; : x".
        /// </summary>
        public void InfoMsg(AresInfoMsg msg, string s)
        {
            // Look for the first successful match
            var str = Resources.ResourceManager.GetString("AresInfoMsg_" + msg);
            if (str == null)
                InfoMsg(AresInfoMsg.None);

            string msgStr;

            if (s != null)
            {
                msgStr = String.Format("{0} : {1}", str, s);
            }
            else
                msgStr = str;

            Int32 errCode = AresInfoMsgBase + (Int32)msg;
            // Can't hard code AresCodeSynch info messages
            Notify(NotificationLevel.Note, (UInt16)errCode, msgStr, false);
        }

        /// <summary>
        /// Builds the text and code in the same way as InfoMsg, but at Debug level.
        /// </summary>
        public void InfoMsgDebug(AresInfoMsg msg, string s)
        {
            // Look for the first successful match
            var str = Resources.ResourceManager.GetString("AresInfoMsg_" + msg);
            if (str == null)
                InfoMsg(AresInfoMsg.None);

            string msgStr;

            if (s != null)
            {
                msgStr = String.Format("{0} : {1}", str, s);
            }
            else
                msgStr = str;

            Int32 errCode = AresInfoMsgBase + (Int32)msg;
            // Can't hard code AresCodeSynch info messages
            Notify(NotificationLevel.Debug, (UInt16)errCode, msgStr, false);            
        }

        /// <summary>
        /// Will set the notification error code to our base offset. 
        /// Note: External AresStatCode are added to TA_ERRORS start value.
        /// </summary>
        public void Notify(NotificationLevel noteType, UInt16 errCode, string errStr,
            bool bForceDialog = false)
        {
            // Errors always open a dialog; any other level does so only when forced.
            if (noteType == NotificationLevel.Error || bForceDialog)
                MainAppNotify.NotifyDialog(noteType, errCode, errStr);
            else
                MainAppNotify.NotifyNoDialog(noteType, errCode, errStr);
        }

        public void Notify(NotificationLevel noteType, TartInstrError errorCode)
        {
            // Turns the enum into a 29000-based code and a localized text; the call does not force
            // a dialog, so only Error shows one.
            ushort code = ToErrorCode(errorCode);
            var str = ToErrorCodeString(errorCode);

            Notify(noteType, code, str, false);
        }

        public void Notify(NotificationLevel noteType, TartInstrError errorCode, string str)
        {
            ushort code = ToErrorCode(errorCode);

            // UnknownError passes the caller's text on its own; any other error prefixes its
            // localized text. For example, ErrorHandlingCmd with "Command: X" gives "<name>
            // <client>: <text> : Command: X".
            var sup = (errorCode == TartInstrError.UnknownError) ? str : String.Format("{0} : {1}", ToErrorCodeString(errorCode), str);

            Notify(noteType, code, sup, false);
        }

        public void Notify(int aresError, EvtSeverity sev, string msgStr, bool bForceModal = false)
        {
            // Instrument errors use the 20000 base, so an instrument error of 15 is reported as
            // 20015; the severity decides the level and the text carries the system label.
            var tailErrorCode = (UInt16)(AresG2InstrErrorBase + aresError);
            NotificationLevel notifyLevel = NotificationFromTartSeverity(sev);

            Notify(notifyLevel, tailErrorCode,
                   String.Format("{0} {1}: {2}", InstrumentName, Resources.AresG2System, msgStr),
                   bForceModal);
        }

        /// <summary>
        /// Converts an instrument severity to a host level. Fatal, calibration, motor and unfixable
        /// errors become Error; Info and Warning become Note; a software restart becomes Warning;
        /// Critical becomes Debug.
        /// </summary>
        public NotificationLevel NotificationFromTartSeverity(EvtSeverity sev)
        {
            switch (sev)
            {
                case EvtSeverity.FatalError: return NotificationLevel.Error;
                case EvtSeverity.FatalCalError: return NotificationLevel.Error;
                case EvtSeverity.FatalMotorError: return NotificationLevel.Error;
                case EvtSeverity.Info: return NotificationLevel.Note;
                case EvtSeverity.UnfixableError: return NotificationLevel.Error;
                case EvtSeverity.Warning: return NotificationLevel.Note;
                case EvtSeverity.SoftwareRestart: return NotificationLevel.Warning;
                case EvtSeverity.Critical: return NotificationLevel.Debug;
                // Unlisted severities are split by numeric value: below 16 gives Debug, 16 and
                // above gives Error. For example, a value of 20 becomes Error.
                default:  return  ((int)sev < 16) ? NotificationLevel.Debug : NotificationLevel.Error;
            }
        }
        #endregion

        // This is primarily for repersisting tool windows at instrument switches, so
        // at present, we're not providing an instrument specific non-system panel.

        public IDockCntrl CreateToolWindow(string key)
        {
            // System tool windows require DockControl as their host
            // but otherwise have a similar life cycle to that of a ToolWindow.
            // CODE NOTE: a consequence of the previous is that system tool windows may need
            // a modified interface from ToolWindow to support that life cycle, specifically,
            // What Happens On Reload becomes a problem because that's not recognized in the
            // tool window host API.
            // Note re the next that if DockCntrl (and FloatingWindow) shouldn't be exposed
            // by the ToolWindow host nor passed to any methods in the Tool Window, we need new
            // classes for system tool windows, otherwise we just bake things up.
            switch (key)
            {
                // Five keys are built here around this instrument; every other key goes to the
                // bootstrapper's plugin, which fails if the bootstrapper is not of that type.
                case "CommutationCalPanel":
                    return new CommutationCalPanel((ITartInstrument) _aresG3Instrument, null);

                case "RealTimeVariablePanel":   // This is a system tool window
                    // The real-time variable panel shares the wrapper's idle scheduler and the
                    // variable preferences of the handler.
                    return new RealTimeVariablePanel(_aresG3Instrument,
                                               VariablesHandler.VariablePreferences, _idleScheduler);

                case "ControlScalarPanel":   
                    return new ControlScalarView((ITartInstrument)_aresG3Instrument, VariablesHandler.VariablePreferences);

                case "XducerCalPanel":                    
                    return new XducerCalPanel((ITartInstrument)this._aresG3Instrument, null);

                case "TartDBPanel":
                    return new TartDBPanel(_aresG3Instrument);
            }

            return ((IToolWindowProvider)(BootstrapperSingleton.TheBootstrapper as CalroVex.RheoCommonBootstrapper.Bootstrapper).Plugin).CreateToolWindow(key);           
        }

        /// <summary>
        /// Builds the shared panel when it is missing or disposed and an instrument exists,
        /// applying any delayed capture request. Without an instrument it returns whatever the
        /// static field holds, which can be null.
        /// </summary>
        public CalroVex.CommonComponents.RheologyGeneralUI.CameraPanel CameraForm
        {
            get
            {
                if (_aresG3Instrument != null)
                {
                    if (_cameraPanel == null || _cameraPanel.IsDisposed)
                    {
                        var ovenControl = _aresG3Instrument.TempControl as IOvenCameraControl;
                        _cameraPanel = new CalroVex.CommonComponents.RheologyGeneralUI.CameraPanel(ovenControl);
                        if (delayCaptureEnable)
                            _cameraPanel.CaptureEnabled = true;
                    }
                }
                return _cameraPanel;
            }
        }

        public bool HandlesToolWindow(string key)
        {
            // Delegates every key to the plugin, including the keys that CreateToolWindow builds
            // itself.
            return ((IToolWindowProvider)(BootstrapperSingleton.TheBootstrapper as CalroVex.RheoCommonBootstrapper.Bootstrapper).Plugin).HandlesToolWindow(key);
        }

        public bool ShouldRestoreToolWindow(string key)
        {
            // Some tool windows shouldn't be reloaded on a re-activate
            switch (key)
            {
                // Already persisted final state
                case "TartDBPanel":
                // These three panels are never restored on reactivation; any other key is decided
                // by the plugin.
                case "XducerCalPanel":
                case "CommutationCalPanel":
                    return false;
            }

            return ((IToolWindowProvider)(BootstrapperSingleton.TheBootstrapper as CalroVex.RheoCommonBootstrapper.Bootstrapper).Plugin).ShouldRestoreToolWindow(key);
        }

        public bool CanCloseToolWindow(IDockCntrl control)
        {
            // Allows closing any tool window.
            return true;
        }

        #region Implementation

        private ARESRealTimePanel realTimePanelProvider;
        /// <summary>
        /// Created on first use over the instrument, cast to AresG3Instrument; for any other
        /// instrument type the panel gets null.
        /// </summary>
        private ARESRealTimePanel RealTimePanelProvider
        {
            get
            {
                return realTimePanelProvider ?? (realTimePanelProvider = new ARESRealTimePanel(_aresG3Instrument as AresG3Instrument));
            }
        }

        #endregion Implementation

        #region IARESG3InstrumentRealTimeUI Members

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
            // Disposes the provider and clears the field, so the next real-time call builds a new
            // one; if none existed, the getter creates one just to dispose it.
            RealTimePanelProvider.Dispose();
            realTimePanelProvider = null;
        }

        public ToolStrip RealTimeRunningToolStrip
        {
            // Reads the field directly instead of the lazy property, so this needs a provider
            // created by an earlier real-time call and not yet closed.
            get { return realTimePanelProvider.AdditionalRunningToolStrip; }
        }

        public object GetScalarListView(ISignalViewModel model)
        {
            // Wraps the given model in a new SignalsView, bound through DataContext.
            var sigView = new SignalsView
            {
                DataContext = model
            };
            return sigView;
        }

        /// <summary>
        /// Signature used to marshal the pane switch onto the UI thread.
        /// </summary>
        private delegate void UpdatePointPanelsDelegate(IRealTimeHost host);

        public void ShowLastPointPanel(IRealTimeHost host)
        {
            // When called from a worker thread, the switch is queued on the UI thread and this
            // method returns without waiting; on the UI thread it runs at once.
            if (CalroVex.Utils.MainApp.App.InvokeRequiredForUI)
            {
                CalroVex.Utils.MainApp.App.BeginInvokeForUI(new UpdatePointPanelsDelegate(ShowLastPointPanelThreadSafe), host);
            }
            else
            {
                ShowLastPointPanelThreadSafe(host);
            }
        }

        private void ShowLastPointPanelThreadSafe(IRealTimeHost host)
        {
            // Makes the last-point pane the active real-time panel.
            host.ActivePanel = RealTimePanelHelper.LastPointPaneId;
        }

        public bool HandleUISemaphore(Seq1Semaphore seq)
        {
            // Returns true for the cases shown here. The stretch and SSPM steps, and any unknown
            // value, return false so the caller can deal with them.
            bool bHandled = true;

            switch (seq)
            {
                case Seq1Semaphore.OspForceCalCompleted:
                    // The message boxes are modal over the main form and block the calling thread
                    // until the user closes them.
                    TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.TartUIWrapper_HandleUISemaphore_Calibration_Completed, Resources.TartUIWrapper_HandleUISemaphore_The_OSP_Force_versus_position_calibration_has_completed, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;

                case Seq1Semaphore.OspFilterCalCompleted:
                    TAMessageBox.Show(CalroVex.Utils.MainApp.App.MainForm, Resources.TartUIWrapper_HandleUISemaphore_OSP_Filter_Calibration_Completed, Resources.TartUIWrapper_HandleUISemaphore_Please_change_rear_panel_BNC_connections_to_normal_OSP_configuration, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    break;

                case Seq1Semaphore.OspInertiaCalCompleted:
                    // The inertia calibration opens its own dialog, committed only if the user
                    // confirms.
                    DoOspInertiaCal();
                    break;

                case Seq1Semaphore.LoadingLoad:
                    // The loading prompts all use the same title and icon and differ only in the
                    // resource text.
                    TAMessageBox.ShowWithRequest(Resources.AresLoadingLoad, "CalroVex TRIOS", MessageBoxIcon.Information);
                    break;

                case Seq1Semaphore.LoadingTrim:
                    TAMessageBox.ShowWithRequest(Resources.AresLoadingTrim, "CalroVex TRIOS", MessageBoxIcon.Information);
                    break;

                case Seq1Semaphore.LoadingClean:
                    TAMessageBox.ShowWithRequest(Resources.AresLoadingClean, "CalroVex TRIOS", MessageBoxIcon.Information);
                    break;
  
                // Handled in instrument firmware
                case Seq1Semaphore.StretchTypeDefDoExtend:
                case Seq1Semaphore.StretchTypeDefDoRetract:
                case Seq1Semaphore.StretchTypeDefLoadRefJetAir:
                case Seq1Semaphore.StretchTypeDefLoadRefJetNitro:
                case Seq1Semaphore.StretchTypeDefRestoreNormalFixture:
                case Seq1Semaphore.StretchTypeDefReplaceNormalFixture:
                case Seq1Semaphore.StretchTypeDefRefHasBeenLoaded:
                case Seq1Semaphore.StretchTypeDefStretchIsComplete:
                case Seq1Semaphore.StretchTypeDefAbortFixtureRemoved:
                case Seq1Semaphore.StretchTypeDefAllCompleted:

                case Seq1Semaphore.SspmDoRaiseFixture:
                case Seq1Semaphore.SspmDoLowerFixture:
                case Seq1Semaphore.SspmRaiseFixtureComplete:
                case Seq1Semaphore.SspmLowerFixtureComplete:
                default:
                    bHandled = false;
                    break;
            }

            return bHandled;
        }

        public string GetStatusStringText(int strInd)
        {
            // Looks up the status string by index through the tart database held by this wrapper.
            return IseStrFactory.GetString(strInd, _superTartDB);
        }

        #endregion

        private void DoOspInertiaCal()
        {
            using (var frm = new OspInertiaCalForm(_aresG3Instrument))
            {
                // The calibration is committed only when the dialog ends with OK, and the form is
                // disposed whatever the result.
                if (frm.ShowDialog(CalroVex.Utils.MainApp.App.MainForm) == DialogResult.OK)
                {
                    frm.CommitCalibration();
                }
            }
        }

        public bool CanFirmwareBeUpdated
        {
            // A firmware update needs master control and an online instrument that is not paused;
            // QueryUpdate checks this before offering either kind of update.
            get { return _aresG3Instrument.IsMaster && _aresG3Instrument.IsOnline && _aresG3Instrument.RunState != RunState.Paused; }
        }
    }
}
