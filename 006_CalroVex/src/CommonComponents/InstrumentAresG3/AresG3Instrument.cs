#region Using Directives

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Linq;
using System.Diagnostics;

using MathNet.Numerics.LinearAlgebra;
using RequestCenter;
using CalroVex;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.CompOp;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3.CmdProxy;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using CalroVex.CommonComponents.InstrumentAresG3.Realtime;
using CalroVex.CommonComponents.InstrumentAresG3.XmlExport;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Rheology.ARES.Common.InstrumentAres;
using CalroVex.Rheology.ARES.InstrumentAresG3;
using CalroVex.Rheology.ARES.InstrumentAresG3.DataPump;
using CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;
using CalroVex.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.AppCommonContainerUI;

using CalroVex.Common.RenmeDor;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using NotifyRecord = CalroVex.XmlRpc.Notify.NotifyRecord;

#endregion

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Most interface members here either forward to a helper created in the constructor or cast
    /// TartUI to the matching interface. In server mode the hardware groups (stage, transducer,
    /// temperature, motor, calibration, real-time parameters) are never assigned, so members that
    /// use them have no object behind them there.
    /// </summary>
    public class AresG3Instrument : TartInstrumentBase,
                                    IAresG3Instrument,
                                    ITartInstrument,
                                    IInstrument,
                                    IInstrumentSettings,
                                    IInstrumentNotifications,
                                    IImageProvider,
                                    IRheologyInstrumentActivity,
                                    IInstrumentActivity,
                                    IHasProcedureFactory,
                                    IInstrControlProxy,
                                    IInstrumentLocation,
                                    IInstrumentProcedureCheck,
                                    IInstrumentPointData,
                                    ITartInstrNotify,
                                    IToolWindowProvider,
                                    ICmdConsumer,
                                    IInstrumentDataSupport,
                                    IInstrumentScalars,
                                    IInstrumentGeometry,
                                    IInstrumentProcedure,
                                    IRealTimeProviderExtended,
                                    IRealTimeProvider,
                                    IInstrumentGap,
                                    IInstrumentInitialization,
                                    IQueryNotifications,
                                    ICalibrationProvider,
                                    IInstrumentDocumentSupport,
                                    IInstrumentXmlExport,
                                    IInstrumentRunExtended,
                                    INavigationProvider,
                                    IInstrumentDataImportSupport,
                                    IXAMLFormLoader,
                                    IInstrumentAutomation,
                                    IFileTokens,
                                    IInstrumentClamps,
                                    IInstrumentWpfFormScalarExtracter,
                                    ISupportEndOfResultFileAction,
                                    ISupportUnitPrefOverrides,
                                    IInstrumentProcedureLimitsSupport,
                                    IRequestHandler,
                                    IOnlineKeysProvider
    {
        /// <summary>Receive trigger ids this instrument registers with the TartDB.</summary>
        public enum RxVec
        {
            /// <summary>
            /// The value is cast from TartTrigEnum.RxTrig.StepTerm, so this receive id always
            /// equals the database trigger id.
            /// </summary>
            StepTermChng = (int)TartTrigEnum.RxTrig.StepTerm
        }

        #region Fields
        // Creates procedures and owns the Linker that compiles a procedure into opcodes. RunTestEx
        // reads the linker's errors, step sequence and base address, and PostDeferredNotifications
        // reports its stored error strings.
        private readonly AresG3ProcedureFactory procFactory;
        private readonly ITartLimits testLimits;
        private readonly AresG3ProcedureScalarHandler procedureScalarHandler;
        // The procedure, geometry and sample are taken from the document at the start of RunTestEx
        // and used for the rest of that launch sequence.
        private IProcedure runProcedure;
        private IGeometry runGeometry;
        private Sample runSample;
        // The initial true only picks the default passed for the AutoSaveOff preference in the
        // constructor, which then overwrites this field. RunTestEx copies it into the sample
        // unless the procedure is too large.
        private readonly bool autoSaveOn = true;
        // Index 0 is the settings section. Indices 1 to 4 are keys read by the constructor or
        // written by SetSimpleStepMode, so reordering the array changes which preference each call
        // touches.
        private readonly string[] prefStr = { "AresG3Instrument", "UpdateVMB", "DataCalcOn", "AutoSaveOff", "SimpleStep" };

        private readonly IStageControl stageControl;
        private readonly ITransducerControl transducerControl;
        private readonly ITempControl tempControl;
        private readonly IMotorControl motorControl;
        private readonly IRealTimeParameters realtimeParam;
        private readonly AresTartScalars aresTartScalars;
        private readonly IJamVector aresJamVectors;
        // A single pool shared by the online and offline scalar files: both are imported into it
        // at startup, and SaveScalars and SaveOfflineScalars take their subsets from it at close.
        private readonly ScalarPool controlScalars;
        private readonly AresCalScalars calScalars;
        private readonly SampleScalars sampleScalars;
        private readonly GapScalars gapScalars;
        private IVariablePreferences nativeVariables;
        private GeometryManager geometryManager;
        private readonly AresG3PointDataDefs pointDefs;
        private readonly VarListFactory varListFactory;
        private readonly RealTimeTemperatureDisplay realTimeTemperature;
        private readonly TestExeManager testManager;
        // Stays true until the first HandleInstrEvent pass after start-up. That pass jumps to the
        // newest event instead of replaying the backlog.
        private bool bFlushEvents = true;
        // A latch that keeps the timeout notification from repeating on every tick until the count
        // falls back under the limit.
        private bool inTimeOut = false;
        private readonly IMainApp mainApp;
        private readonly IAresG3MainControl aresG3MainControl;
        // Passed by ref to AresTestChecker, so the user's choice in the point-count warning
        // carries over to later runs in this session.
        private AresTestChecker.ProcessPointCountWarning ppcw;

        private readonly IRequestHandler touchscreenRequests;
        
        // initialize proxy handlers to null    can be of either real time type or online type
        private readonly TartDBProxy dbProxy;
        private readonly IInstrRunProxy runProxy;
        private readonly IRheoCalibrationProxy _calibrationProxy;
        private OnlineKeysProvider _onlineKeysProvider;

        // Incremented on each HandleInstrEvent call until it exceeds 5. Timeout detection is
        // therefore skipped for the first six calls after start-up.
        private int idleTickCnt;
        // Compared with SuperTart.TimeOutCnt. Above this value a non-idle instrument enters
        // TimeSet, and below it TimeSet clears. A count of exactly 20000 does neither.
        private const int tartTimeoutCnt = 20000;// try 20 seconds   15 ms timer max timeout is 666 ms
        // An event with this number makes HandleInstrEvent force the auto-reset flag on that
        // notification and set RunState to Idle after the batch.
        private const int PowerCycleId = 7515;
        // CanRunProc reports this invalid-geometry reason at Error level and lets the run
        // continue. Any other nonzero reason is Fatal and blocks the run.
        private const int InvalidGeometryNegativeGapLength = 7946;
        // Set by OnInitializationComplete. Application_Idle returns immediately until it is true.
        private bool doneFlag;
        // Added to each event number in QueryNotificationsToStream to form the notification id;
        // for example, event 12 becomes id 20012.
        private const int AresG2InstrErrorBase = 20000;

        // Argument vectors for the Zap command in RunTestEx. The first vector is sent before
        // waiting on the op-table transport, the second before waiting on the register-table
        // transport.
        private readonly UVar[] zapOpVars = { new UVar(1u), new UVar(1201u), new UVar(1u), new UVar(20000u) };
        private readonly UVar[] zapRegVars = { new UVar(1u), new UVar(1202u), new UVar(0u), new UVar(4000u) };
        // Returned by StatusScalarPool. Nothing in this class adds scalars to it.
        private readonly ScalarPool experimentStatusScalars = new ScalarPool();
        
        public OnlineKeysProvider OnlineKeysProvider => _onlineKeysProvider;
        // Null until the first GetScalarListView call. That call replaces it each time, and
        // geometry changes notify only the latest instance, which is why the call site uses the
        // null-conditional operator.
        private AresRealTimeScalarSignals ScalarHelper { get; set; } //Used for customization of real time scalars that do not directly tie to Tart Interface vectors
        #endregion

        #region Constructor
        // Cache for GetUnitsPrefOverride. Null means the embedded converter list has not been read
        // yet.
        private List<ConverterOverride> _unitsPrefOverride = null;
        // Order matters here. controlScalars must exist before either LoadScalars call imports
        // into it, realtimeParam must exist before the temperature display that reads its scalars,
        // and SampleScalars and GapScalars must exist before the offline file is loaded. Hardware
        // groups, the test manager and the results factory are created only when SuperTart is not
        // the server.
        public AresG3Instrument(ISuperTartDB superTart, string ipAddress, IPreferences prefs, TartInstrType tartType, IMainApp theMainApp,
                                    ITartUI tartUI)
            : base(superTart, ipAddress, tartType, theMainApp, tartUI)
        {
            mainApp = theMainApp;
            // ensure all CommandFactory-based instruments are loaded
            TartInstrDefinitions.Instance.EnsureLoaded();
            RegisterG3Transformations.Instance.EnsureLoaded();

            Location = "TODO Need to set";
            this.prefs = prefs;
            // Both flags default to 1 when the preference is absent, and any nonzero stored value
            // means on. The first goes to the procedure factory as its auto-trim flag; DataCalcOn
            // is applied to the results factory further down.
            bool bUseNewAutoTrimArbyLogic = (int)prefs.GetUserSetting(prefStr[0], prefStr[1], 1) != 0; // this preference does not exist when reading using a null preferences object
            bool bDataCalc = (int)prefs.GetUserSetting(prefStr[0], prefStr[2], 1) != 0; // this preference does not exist when reading using a null preferences object
            // Worked example: autoSaveOn is still true here, so the default is 0. With no stored
            // AutoSaveOff value the read gives 0, 0 == 1 is false, and autoSaveOn stays true. A
            // stored 1 makes it false.
            int defAutoSaveIsAllowed = (autoSaveOn) ? 0 : 1;
            autoSaveOn = !(((int)prefs.GetUserSetting(prefStr[0], prefStr[3], defAutoSaveIsAllowed) == 1)); // false is default when SW is installed

            // Simple-step mode always starts off. The SimpleStep key written by SetSimpleStepMode
            // is not read in this constructor.
            IsSimpleStep = false;
            ppcw = new AresTestChecker.ProcessPointCountWarning(PointWarningOptions.ProcessPointsWarnMessageAndWarnAgain);
            AresTestChecker.InitPointWarningUserSetting(ref ppcw);  //note this must only be performed once for the app installation, AND by new users
            procFactory = new AresG3ProcedureFactory(this, prefs, bUseNewAutoTrimArbyLogic, mainApp);

            procedureScalarHandler = new AresG3ProcedureScalarHandler(this, (IVariablesApp)mainApp);

            // SerialNumber starts as "Offline", and InstrumentFile builds its file name from
            // whatever value it holds.
            SerialNumber = "Offline";
            Name = InstrumentType.ToString();   // name initially could be changed to the user name

            // register for notification to inform us when the instrument has changed tasks.  
            //      We can use this mechanism to inhibit our UI when it is not safe for the user to run a test etc.
            if (!SuperTart.IsServer)
            {
                // The handler is attached first; then RunState is set to Offline and the handler
                // is called directly, so RunState reflects the current SeqStatus value instead of
                // waiting for its next change.
                SuperTart.TartDic[TartScalars.SeqStatus].OnValueChanged += OnSeq1StatChng;
                RunState = RunState.Offline;
                OnSeq1StatChng(null, TartScalars.SeqStatus);
                // Add makes sure each entry exists before the indexer attaches the handler.
                // OpState1 and Opcode_Status changes both go to the same handler.
                SuperTart.TartDic.Add(TartScalars.OpState1, true);  // assure set
                SuperTart.TartDic[TartScalars.OpState1].OnValueChanged += AresG3Instrument_OnValueChanged;
                SuperTart.TartDic.Add(TartScalars.Opcode_Status, true); // assure set
                SuperTart.TartDic[TartScalars.Opcode_Status].OnValueChanged += AresG3Instrument_OnValueChanged;

                // this should be the last action of the constructor
                SuperTart.SubscribeEvents(true);    
            }
            else
            {
                // Server instances never subscribe to SeqStatus, so they report Idle from the
                // start.
                RunState = RunState.Idle;
            }

            _onlineKeysProvider = new OnlineKeysProvider(this);
            touchscreenRequests = new TouchScreenRequests(this);

            // set the variables to their defaults
            SetVariables();

            // Add Control Scalars
            controlScalars = new ScalarPool();
            
            pointDefs = new AresG3PointDataDefs();

            // add the instrument specific implementations of control scalars
            PointMonitor = new DataMonitor();

            // setup Control Scalars as well as configuring any settings to match the instrument hardware.          
            if (!SuperTart.IsServer)
            {
                // These groups exist only for client instances. SaveScalars, SetOptions,
                // InitForTest, RealTimeStatus, RunTestEx and the gap members all use them.
                aresTartScalars = new AresTartScalars(this);
                stageControl = new AresG3StageCntrl(this);
                transducerControl = new AresG3TransducerControl(this);
                tempControl = new AresG3TemperatureControl(this);
                motorControl = new AresG3MotorControl(this);
                calScalars = new AresCalScalars(this);
                aresJamVectors = new JamScalarList(this);
                realtimeParam = new AresG3RealTimeParameters(this, mainApp);
                aresG3MainControl = new AresG3MainControl(this);
                // Shows the sample temperature scalar from the real-time parameter pool, so
                // realtimeParam has to be created first.
                realTimeTemperature = new RealTimeTemperatureDisplay(realtimeParam.Scalars,
                                                                        TartScalarIds.TempCntrlSampleTempG,
                                                                        mainApp);

                // Imports the per-user online scalar file into controlScalars. A missing file is
                // skipped, and an unreadable file raises an Action notification inside
                // LoadScalars.
                LoadScalars(ScalarFile);

                testManager = new TestExeManager(SuperTart, new AppActionCmdImpl());
            }

            sampleScalars = new SampleScalars(this);
            gapScalars = new GapScalars(this);

            // Runs for both client and server instances, after SampleScalars and GapScalars exist.
            // SaveOfflineScalars writes only those two groups to this file.
            LoadScalars(ScalarFileOffline); // load from the user folder unique to the driver version

            testLimits = new AresG3Limits(this);

            varListFactory = new VarListFactory(this);

            if (!SuperTart.IsServer)
            {
                // The results factory sends point data back through this instance (PointDataSink)
                // and raises NewOnlineResults, which ResultsFactory_NewOnlineResults re-publishes
                // as NewResults.
                resultsFactory = new RealTimeResultFactoryAresG3(this, mainApp, (INotifyable2)mainApp);
                resultsFactory.NewOnlineResults += ResultsFactory_NewOnlineResults;
                resultsFactory.PointDataSink = this;
                resultsFactory.DataCalcEnabled = bDataCalc;
                // The linker needs the database to build scripts; server instances do not set it.
                procFactory.Linker.SuperTart = SuperTart;

                // this could probably also happen at SubmitDone, or should we just receive the VMB change and then update
                VariablesManager.Instance.Events.OnChanged += Variables_Changed;
            }

            // add implemented command proxy's
            dbProxy = new TartDBProxy(SuperTart);
            runProxy = new AresRunProxy(this);
            _calibrationProxy = new AresCalibrationProxy(this);

            UIHandler = new AppInstrumentUI();
            // After registration the request center routes requests to HandleRequest, which
            // answers one facility itself and passes every other request to the touchscreen
            // handler.
            RequestCenter.RequestCenter.Manager.RegisterHandler(this);
        }
        #endregion

        #region Methods
        // Updates the in-memory flag and stores it as 1 or 0 under the SimpleStep key.
        public void SetSimpleStepMode(bool bSimpleStep)
        {
            IsSimpleStep = (bSimpleStep);
            prefs.SetUserSetting(prefStr[0], prefStr[4], (IsSimpleStep)?1:0);
        }
        // this is the minimal event handler 
        private void Variables_Changed(object sender, MultipleEventArgs e)
        {
            UpdateVariableListSet();
        }
        public void UpdateVariableListSet()
        {
            // varListFactory is assigned near the end of the constructor; the null check covers
            // calls made before that.
            varListFactory?.UpdateVarListSet(true);
        }
        // Runs once the connection is set up and ends by setting InitFlag. Linker errors collected
        // while loading scripts are reported first. For an online connection it then pulls the
        // status objects and blocks until the instrument id arrives or 10 seconds pass.
        public void PostDeferredNotifications()
        {
            // Each stored linker error string becomes a separate ScriptCompile error notification.
            foreach (var err in procFactory.Linker.ErrorStrings)
                Notify(NotificationLevel.Error, TartInstrError.ScriptCompile, err);

            ISuperTartDB st = SuperTart;
            // Only the master connection synchronises time and pushes the user level.
            // Administrator and Service users send 131, and every other level sends 0.
            if (IsMaster && IsOnline)
            {
                st.SynchTime();
                if (UserLevel == UserLevels.Administrator || UserLevel == UserLevels.Service)
                    st.SetObject(TartScalars.UserLevel, 131); // user level
                else
                    st.SetObject(TartScalars.UserLevel, 0); // user level
                st.PushObjectToServer(TartScalars.UserLevel);
            }

            if (IsOnline)
            {
                resultsFactory?.EnableDataHandler();
                // The instrument-id pull is started as a task and awaited below; the other pulls
                // are issued without waiting for their answers.
                Task t = st.PullObjectFromServerAndWaitForInstrumentResponseAsync(TartScalars.InstrumentId);
                st.PullObjectFromServer(TartScalars.SeqStatus);
                st.PullObjectFromServer(TartScalars.OpState1);
                st.PullObjectFromServer(TartScalars.Opcode_Status);
                st.PullObjectFromServer(TartScalars.ExcXducerState);
                st.PullObjectFromServer(TartScalars.MotorCntrlState);
                st.PullObjectFromServer(TartScalars.ISE_TimeInSeq);

                // WaitAny returns 1 when the 10000 ms delay ends before the id task. That case
                // shows a fatal dialog and closes the main form, and the return skips the rest of
                // the setup, including InitFlag.
                if (Task.WaitAny(t, Task.Delay(10000)) == 1)    // wait 10 seconds for this information:  It would be nice to get rid of this
                {
                	MainAppNotify.NotifyDialog(NotificationLevel.Fatal, (ushort)1111, Resources.AresG3Instrument_TimeoutWaitingForInstrumentId, null, true);

                    // kill this app
                    MainApp.App.MainForm.Close();
                    return;
                }

                INSTRUMENTID nInstrumentID = (INSTRUMENTID)SuperTart.TartDic.GetTV(TartScalars.InstrumentId).GetInt();
                MainAppNotify.NotifyNoDialogDebug($"INFO_INSTRUMENTID = {nInstrumentID}");

                // These steps run only after the id has arrived. They read aresTartScalars and
                // calScalars, which exist only for client instances, and Location replaces the
                // constructor's initial text with the instrument's value.
                AresG3ReadyState.IsAresG3Ready(st);

                aresTartScalars.PostVersionNotification();

                calScalars.InitScalarsDeferred();

                Location = aresTartScalars.Location;
            }
            // if Results are present then add any options that differ from the instrument config
            if (Results != null)
            {
                // Options from the open results file are set only when its scalar pool is empty,
                // so a file that already carries options keeps them. SetOptions clears that pool
                // and refills it from the control groups.
                if (((IHasOptions)Results).Options != null)
                {
                    int count = ((IHasOptions)Results).Options.ScalarPool.MainBucket.Count;
                    if (count == 0)
                        SetOptions(((IHasOptions)Results).Options);
                }
            }

            if (TestManager != null && TestManager.CanManage)
            {
                TestManager.EnableCommandHandler(true);
            }

            InitFlag = true;
        }

        // Creates this instrument's native unit preferences with Force and Torque in grams.
        // SetInstrumentVariablePreferences writes other keys onto a preferences object supplied by
        // the caller.
        private void SetVariables()
        {
            nativeVariables = VariablesManager.Instance.CreateDefaultPreferences();
            nativeVariables["Force"] = "grams";
            nativeVariables["Torque"] = "gram";
        }
        // Idle-time poller removed from the idle scheduler by CloseConnection. Online refresh work
        // runs first; then SuperTart.LogStat and the online results file drive the RunState
        // transitions.
        public void Application_Idle(object sender, EventArgs e)
        {
            if (!InitializationComplete)
                return;

            if (IsOnline)
            {
                TartUI.QueryUpdate();
                // An exception from any call in this block skips the remaining calls for this tick
                // only and is reported as a debug notification.
                try
                {
                    RealTimeParameters.Refresh();
                    testLimits.Refresh();
                    HandleInstrEvent();
                    CheckHandleSpreadsheetPresence();
                    aresTartScalars.HandleUISemaphore();
                    // Keeps the test manager's procedure list in line with the experiment tab on
                    // every online tick while it can manage.
                    if(TestManager.CanManage)
                        TestManager.SetProcedureList(GetExperimentTabProcedure());
                }
                catch (Exception excep)    // placeholder for exceptional err, such as upload data file corruption.  
                {
                	((ITartInstrNotify)TartUI).Notify(NotificationLevel.Debug, TartInstrError.DataDebugMsg, excep.ToString());
                }
            }

            // Any log status other than DataLog drops RunState to Idle. The Processing, Running,
            // Fault and Stopped branches are reached only while data logging is on.
            UInt32 st = SuperTart.LogStat;
            if (st != (UInt32)TartLogStat.DataLog)
                RunState = RunState.Idle;
            else if (RunState == RunState.Processing)
            {
                // Processing with the results file already offline waits for the calibration
                // EOBrisaTotate state to reach Done. It then resets that state, turns logging off,
                // drops pending waveforms, disables capture, sends the geometry again, pushes the
                // sequencer status to idle and reports Stopped to listeners.
                if (!resultsFactory.ResultsFileOnline.IsOnline)
                {
                     if (calScalars.EOBrisaTotate == AresCalScalars.EOTState.Done)
                     {
                         calScalars.EOBrisaTotate = AresCalScalars.EOTState.Idle;
                         if (DataLog != null)
                         {
                             DataLog.LogOn = false;
                             DataLog.ClearPendingWaveforms();
                         }
                         CaptureEnabled = false;
                         ConnectGeometryToInstrument();
                         PushSeq1StatToIdle();
                         RunState = RunState.Stopped;
                         InstrControlNotify.NotifyEnd(RunState, null);
                     }
                 }
                else if (resultsFactory.ResultsFileOnline.TickleEndState())
                {
                    // While the file is still online, TickleEndState is polled on each tick. Once
                    // it returns true the file goes offline and the data-complete message is
                    // shown.
                    resultsFactory.ResultsFileOnline.SetOffline();
                    InfoMsg(AresInfoMsg.DataComplete);
                }
            }
            else if (RunState == RunState.Running)
            {
                // fixup the wave file number 
                if (resultsFactory.ResultsFileOnline != null)
                {
                    resultsFactory.ResultsFileOnline.HandleResultsDocNaming(); // fix wavefile naming, need if user saves a paused file
                }
            }
            else if (RunState == RunState.Fault)
            {
                // A fault forces an online results file offline and reports an error. Because of
                // the IsOnline check this happens once per file, not on every tick.
                if (resultsFactory.ResultsFileOnline != null && resultsFactory.ResultsFileOnline.IsOnline)
                {
                    resultsFactory.ResultsFileOnline.SetOffline();
                    Notify(NotificationLevel.Error, TartInstrError.ForceOfflineError);
                }
            }
            else if (RunState == RunState.Stopped)
            {
                // After a stop, an online file that suppresses data is taken offline when
                // TickleEndState reports its end, with only a debug message.
                if (resultsFactory.ResultsFileOnline != null &&
                     resultsFactory.ResultsFileOnline.IsOnline &&
                     resultsFactory.ResultsFileOnline.SupressData &&
                     resultsFactory.ResultsFileOnline.TickleEndState())
                {
                    resultsFactory.ResultsFileOnline.SetOffline();
                    InfoMsgDebug(AresInfoMsg.DataCompleteSupressed);
                }
            }
        }

        // Checked on every online idle tick. Above 1,000,000 total points during a run, the first
        // view of type 5 on the active document is removed and new ones are disallowed. In every
        // other case the flag is set back to allowed, so the restriction lifts once the run ends
        // or the total drops.
        private void CheckHandleSpreadsheetPresence()
        {
            // do not allow spreadsheet presence in large files to preven overrun of ram space to show a 1megabyte array
            if (AresTestChecker.TotalPoints > 1000000 && IsRunning) // assume 100K points per zone
            {
                if(MainApp.App is IDocViewApp ida && ida.ActiveDoc != null)
                {
                    var spreadSheetsViews = ((IViewableDoc)ida.ActiveDoc).GetViewsOfType(5);
                    var spreadSheetView = spreadSheetsViews.FirstOrDefault();
                    if (spreadSheetView != null)
                    {
                        ((IViewableDoc)ida.ActiveDoc).RemoveView(spreadSheetView);
                    }
                    ida.ShowAndAllowNewSpreadsheetIfNotIdle = false;
                }
            }
            else
            {
                if (MainApp.App is IDocViewApp ida && ida.ActiveDoc != null)
                {
                    ida.ShowAndAllowNewSpreadsheetIfNotIdle = true;
                }
            }
        }

        // Called from Application_Idle and always returns false. It keeps the timeout latch up to
        // date. On the first pass after start-up it jumps to the newest event; on later passes it
        // notifies at most 40 logged events per call.
        private bool HandleInstrEvent()
        {
            bool restart = false;
            int timecnt = SuperTart.TimeOutCnt;

            if (idleTickCnt > 5)    // some initialization time required at startup
            {
                // Set Timeout on proper conditions
                if (timecnt > tartTimeoutCnt && RunState != RunState.Idle && RunState != RunState.TimeSet &&
                        !inTimeOut) // detect time out && not idle && not already in timeout state
                {
                    // Worked example: with TimeOutCnt at 25000 while Running, this branch runs
                    // once and sets TimeSet. When the count later reads 100, the branch below
                    // moves to Stopped.
                    inTimeOut = true;
                    aresTartScalars.FlushIseStateVectors();
                    Notify(NotificationLevel.Fatal, TartInstrError.TimeOutSet);
                    RunState = RunState.TimeSet;
                }
                // Clear Timeout on proper conditions       //for timeout, clear event only by idle machine state
                else if (RunState == RunState.TimeSet && timecnt < tartTimeoutCnt)
                {
                    Notify(NotificationLevel.Action, TartInstrError.TimeOutClear);
                    RunState = RunState.Stopped;
                    // Re-pulling SeqStatus lets OnSeq1StatChng replace the interim Stopped with
                    // the state the instrument actually reports.
                    SuperTart.PullObjectFromServer(TartScalars.SeqStatus);
                    
                    inTimeOut = false;
                }
            }
            else
                idleTickCnt++;

            // The first pass only moves to the last event and returns, so events already in the
            // log at connection time are not notified from here.
            if (bFlushEvents)
            {
                bFlushEvents = false;

                SuperTart.GoToLastEvent();
                return false;
            }

            // Get atleast 1 element, but try as many as 40
            int i = 0;
            string description = null;
            int lNumber = 0;
            EvtSeverity severity = default;
            EvtCat category = default;
            DateTime newTime = default;
            bool satToTBA = false;
            // The loop ends when GetNextEvent returns 1 or less, or when the counter check after
            // it fails, which caps notifications at 40 per call.
            while (SuperTart.GetNextEvent(3, out lNumber, out description, out severity, out category, out newTime, out satToTBA) > 1 && i++ < 40)
            {
                // Script-category descriptions are reformatted by EventHelper before they are
                // notified.
                if (category == EvtCat.Script)
                    description = EventHelper.ParseScriptEvent(description);

                if (lNumber == PowerCycleId)
                {
                    restart = true;
                    satToTBA = true;  // force auto reset
                }

                Notify((int)lNumber, severity, description, satToTBA);
            }

            if (restart)
                RunState = RunState.Idle;

            return false;   // disable idle tick
        }
        // Maps the SeqStatus bit mask onto RunState. Each test needs every bit of its mask set,
        // and the first match wins: ANY_EXC_UNIT gives Fault, EXC_STATUS_BIT gives Processing or
        // Stopped, SEQ_PAUSED_BIT gives Paused, SEQ_ACTV_BIT gives Running (Paused during a script
        // wait), zero gives Stopped, and any other value gives Offline.
        private void OnSeq1StatChng(ITartWrap tw, TocDef tdChng)
        {
            int seq1 = SuperTart.TartDic.GetTV(TartScalars.SeqStatus).GetInt();  // do we even need tw, TartDic works for this

            // this should be the first priority:
            if ((seq1 & (int)SeqStatusBit.SM_SHOWTIME) == (int)SeqStatusBit.SM_SHOWTIME)
            {
                // SM_SHOWTIME is tested separately from the RunState chain. It only raises a
                // ForceOffline action when results exist and never sets RunState itself.
                if (resultsFactory != null && resultsFactory.Results != null)
                {
                    // We must match real time to whatever instrument decided - we can move forward a little
                    //      because there is some time from instrument to results data file.
                    Notify(NotificationLevel.Action, TartInstrError.ForceOffline);
                }
            }

            // Example: a value with SEQ_ACTV_BIT set but none of the earlier masks complete
            // becomes Running, or Paused while InstrScriptState reports InScriptWait.
            if ((seq1 & (int)SeqStatusBit.ANY_EXC_UNIT) == (int)SeqStatusBit.ANY_EXC_UNIT)
                RunState = RunState.Fault;
            else if ((seq1 & (int)SeqStatusBit.EXC_STATUS_BIT) == (int)SeqStatusBit.EXC_STATUS_BIT)
            {
                //RunState can be MOVING, PAUSED, BEFORE_FIRST, PAST_LAST, STOPPED
                if (resultsFactory != null && resultsFactory.ResultsFileOnline != null)
                {
                    // With an online results file this gives Processing, and Application_Idle
                    // later completes the move to Stopped. Without a file, or with one that is
                    // offline, the state is Stopped at once.
                    if (resultsFactory.ResultsFileOnline.IsOnline)
                        RunState = RunState.Processing;
                    else
                        RunState = RunState.Stopped;
                }
                else
                    RunState = RunState.Stopped;

                // The null-conditional operators are needed because the constructor calls this
                // handler before aresTartScalars and motorControl are created.
                aresTartScalars?.FlushIseStateVectors();
                if (motorControl != null) motorControl.ManualFlag = false; // -OPEN   instr communications nesscsary for SetState
            }
            else if ((seq1 & (int)SeqStatusBit.SEQ_PAUSED_BIT) == (int)SeqStatusBit.SEQ_PAUSED_BIT)
                RunState = RunState.Paused;
            else if ((seq1 & (int)SeqStatusBit.SEQ_ACTV_BIT) == (int)SeqStatusBit.SEQ_ACTV_BIT)
                if (InstrScriptState.ScriptModifier == ScriptStateModifier.InScriptWait)
                    RunState = RunState.Paused;
                else
                    RunState = RunState.Running;
            else if (seq1 == 0)
                RunState = RunState.Stopped;
            else
                RunState = RunState.Offline;

            // Every status change that maps to Fault shows a fatal dialog. A change that maps to
            // Offline writes only a debug line.
            if (RunState == RunState.Fault)
                MainAppNotify.NotifyDialog(NotificationLevel.Fatal, (ushort)29003, Resources.RunStateError);

            else if (RunState == RunState.Offline)
                MainAppNotify.NotifyNoDialogDebug(Resources.RunStateUnknown);
		}
		#endregion
		
        #region Properties

        public IStageControl StageControl => stageControl;
        public ITransducerControl TransducerControl => transducerControl;
        public ITempControl TempControl => tempControl;
        public IMotorControl MotorControl => motorControl;
        public IRealTimeParameters RealTimeParameters => realtimeParam;
        public IInstrControlBase GeneralScalars => aresTartScalars;
        public IJamVector JamVector => aresJamVectors;
        public IInstrControlBase CalScalars => calScalars;
        public ISampleScalars SampleScalars => sampleScalars;
        public IGapScalars GapScalars => gapScalars;
        public IVariablePreferences NativeVariables => nativeVariables;
        
        // Null when realtimeParam is absent, as in server mode, or is not an
        // AresG3RealTimeParameters.
        public IRTDataLogSet DataLog => (realtimeParam as AresG3RealTimeParameters)?.DataLog;
        public DataMonitor PointMonitor { get; private set; }
        // CanUserCalibrate excludes only the User level. CanServiceCalibrate compares the numeric
        // user level with 3.
        public bool CanUserCalibrate => mainApp.UserLevel != UserLevels.User;
        public bool CanServiceCalibrate => (int)mainApp.UserLevel < 3;
        
        /// <summary>
        /// Returns Implementation for ITartInstrCmdProxy also known as IInstrRunProxy
        /// </summary>
        /// <returns>IInstrRunProxy</returns>
        public IInstrRunProxy command_proxy => runProxy;

        /// <summary>
        /// Returns Implementation for ITartInstrLimits also known as command_proxy.IInstrControlLimits
        /// </summary>
        /// <returns>command_proxy.IInstrControlLimits</returns>
        public IInstrControlLimits limits_proxy => command_proxy.limits_proxy;

        /// <summary>
        /// Returns Implementation for ITartInstrCalProxy
        /// </summary>
        /// <returns>IInstrStatusProxy</returns>
        public IInstrStatusProxy status_proxy => dbProxy;

        /// <summary>
        /// Returns Implementation for ITartInstrCalProxy
        /// </summary>
        /// <returns>ICalibrationProxyBase</returns>
        public ICalibrationProxyBase calibration_proxy => _calibrationProxy;

        /// <summary>
        /// Returns Implementation of Test Executive Manager
        /// </summary>
        /// <returns>ITestExeManager</returns>
        internal ITestExeManager TestManager => testManager;

        /// <summary>
        /// Returns Results IResults interface - replace when we call CopyResultsToDocument from ApplicationSupport doc plugins
        /// </summary>
        /// <returns>IResults</returns>
        public IResultsFile Results => IsOnline ? (resultsFactory.ResultsFileOnline == null ? null : resultsFactory.ResultsFileOnline.Results) : null;

        // Re-raises the factory's event as NewResults. Suppressed display maps to a Hidden view,
        // and the suppress flag is passed through in the event arguments.
        private void ResultsFactory_NewOnlineResults(object sender, NewOnlineResultsEventArgs e)
        {
            if (NewResults != null)
            {
                ResultsDocDefaultViewType viewType = e.SupressDisplay ? 
                    ResultsDocDefaultViewType.Hidden : ResultsDocDefaultViewType.RealTime;
                NewResults(this,
                    new NewResultsEventArgs(
                        e.OnlineResults.Results,
                        viewType, 
                        false,
                        false,
                        e.SupressDisplay,   // No display when supress display is true
                        false,
                        false));
            }
        }

        /// <summary>
        /// Creates and sets results of the instrument
        /// </summary>
        /// <param name="resultsFile">ITartRunDefinition</param>
        public void SetResults(IResultsFile resultsFile)
        {
            // Unlike ResultsFactory_NewOnlineResults, this raises the event directly, always with
            // the RealTime view and no suppression.
            NewResults(this, new NewResultsEventArgs(resultsFile,
                ResultsDocDefaultViewType.RealTime, false, false, false, false, false));
        }

        public event EventHandler<NewResultsEventArgs> NewResults;

        public object GetUIRequest()
        {
            object request = null;
            if (TartUI != null)
                request = TartUI.GetUIRequest();
            return request;
        }
        #endregion

        #region CloseConnection
        // Idle polling is removed first, so Application_Idle does not run during teardown, and a
        // running test is stopped when Guardian is active. The database user path is set before
        // base.CloseConnection, and the scalar files are written afterwards.
        public override void CloseConnection()
        {
            mainApp.IdleScheduler.RemoveClientForIdleProcessing(Application_Idle);
            // if Guardian component is enabled and a Run is in progress
            if (((IGuardianOverrides)mainApp.Guardian).Active && RunState == RunState.Running)
            {
                StopTest();
                MainAppNotify.NotifyNoDialog(NotificationLevel.Action, (ushort)29290, Resources.Guardian_StopTestOnExit);
            }

            // The scalar files and the database user path share the same per-instrument-type
            // folder under Prefs.UserPath.
            SuperTart.TartDic.UserPath = Path.Combine(Prefs.UserPath, InstrumentTypeName);

            base.CloseConnection();
            SaveScalars();
        }

        // When online, the saved-scalar ids of six control groups are collected and copied out of
        // ControlScalars into a new pool written to ScalarFile. The sample and gap scalars are
        // then written to the offline file in every case.
        private void SaveScalars()
        {
            if (IsOnline)
            {
                ScalarPool sp = new ScalarPool();
                List<Guid> saveScalars = new List<Guid>();
                saveScalars.AddRange(aresTartScalars.SaveScalarSet);
                saveScalars.AddRange(tempControl.SaveScalarSet);
                saveScalars.AddRange(stageControl.SaveScalarSet);
                saveScalars.AddRange(transducerControl.SaveScalarSet);
                saveScalars.AddRange(motorControl.SaveScalarSet);
                saveScalars.AddRange(calScalars.SaveScalarSet);

                // The ids gathered above decide which entries of ControlScalars go into the file.
                ControlScalars.CreateSubset(saveScalars,sp.MainBucket);
                sp.WriteToFile(ScalarFile);

            }
            // the directory for Tart Scalars is made by the app that creates these files
            //      also it is necessary to export the app info as a unique directory

            SaveOfflineScalars();
        }

        private void SaveOfflineScalars()
        {
            ScalarPool sp = new ScalarPool();
            List<Guid> saveScalars = new List<Guid>();
            saveScalars.AddRange(sampleScalars.SaveScalarSet);
            saveScalars.AddRange(gapScalars.SaveScalarSet);

            ControlScalars.CreateSubset(saveScalars, sp.MainBucket);
            sp.WriteToFile(ScalarFileOffline);
        }

        // A missing file is skipped without a message. Reading into a separate pool first means a
        // read failure is reported before anything is imported into controlScalars.
        private void LoadScalars(string scalarFile)
        {
            var load = new ScalarPool();
            // load the scalar file into the ControlScalars pool
            if (File.Exists(scalarFile))
            {
                try
                {
                    load.ReadFromFile(scalarFile);
                    controlScalars.ImportSubset(load.MainBucket);
                }
                // in case we can't read an old file with scalars
                catch (Exception)
                {
                    Notify(NotificationLevel.Action, TartInstrError.ScalarFileLoad);
                }
            }
        }
        #endregion

        public IAppViewFactory AppViewFactory => TartUI.AppViewFactory;

        public IPreferences Prefs => prefs;

        // This instrument can create its own experiments to run
        public bool CanCreateExperiments => true;

        // Builds an empty G3 results file and has it create its default objects for this
        // instrument.
        public IResultsFile CreateExperiment()
        {
            IResultsFile runDoc = new ResultsFileAresG3();
            ((IResultsFileEx)runDoc).CreateDefaultObjects(this);
            return runDoc;
        }

        // Is this Plugin only allowed to make one instance
        public bool SingleInstanceOnly => false;

        // we need to return instrument specific Procedures
        public IProcedureFactory ProcedureFactory => procFactory;

        // ProcedureGeometryChanged, ProcedureCreated and ProcedureScalarChanged all forward
        // unchanged to the procedure scalar handler created in the constructor.
        public void ProcedureGeometryChanged(IProcedure procedure)
        {
            procedureScalarHandler.ProcedureGeometryChanged(procedure);
        }

        public void ProcedureCreated(IProcedure procedure)
        {
            procedureScalarHandler.ProcedureCreated(procedure);
        }

        public ILimitsPool Limits => testLimits;

        public void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
        {
            procedureScalarHandler.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);
        }

        /// <summary>
        /// Given a instrument specific variables, this method stores in the 
        /// 	variable preferences given the grams or mm.
        /// </summary>
        /// <param name="preferences">The one instance of variable preferences</param>
        public void SetInstrumentVariablePreferences(IVariablePreferences preferences)
        {
            // A null preferences object is rejected through CheckParameter before the seven unit
            // and style keys are written.
            CheckParameter.ForNull(preferences, null);
            preferences["Gap"] = "millimetres";
            preferences["GeometryDimension"] = "millimetres";
            preferences["Angle"] = "radians";
            preferences["samplevolume"] = "ccm";
            preferences["strain"] = "percent";
            preferences["style"] = "textandsymbol";
            preferences["LinearCompliance"] = "grams";
        }
        
        // Only idle documents are updated. The instrument's sample and gap scalar values are
        // copied into the document's sample and geometry, and running documents keep what was
        // loaded.
        public void OnFileLoaded(IResultsDoc document)
        {
            if (document.RunningState == CalroVex.CommonComponents.ResultsHandler.RunningState.Idle)
            {
                this.SampleScalars.CopyToSample(document.Sample);
                this.SampleScalars.CopyToGeometry(document.Geometry);
            }
        }

        private IGeometryFactory geometryFac;
        // Created on first access and reused by every later read.
        public IGeometryFactory GeometryFactory => geometryFac ??
            (geometryFac = new GeometryAresG3Factory(this));


// Must Send Geometries if we are Online to Tart
        public void SendGeometry(IGeometry geometry)
        {
            // Only geometries that implement ITartGeometry are sent, and only while online. In any
            // other case the call does nothing.
            if ((geometry is ITartGeometry) && IsOnline)
            {
                Notify(NotificationLevel.Action, TartInstrError.SendGeometry, geometry.Name);
                GeometryAresG3Helper.ToTart(geometry, this);
            }
        }

        public IGeometryManager GeometryManager => geometryManager;
        public bool InstrumentIsInRheoGuideMode => false; //not supported on this instrument

        // geometryManager stays null until this runs. OnInitializationComplete and the geometry
        // selection handler call ConnectGeometryToInstrument, which reads geometryManager, so this
        // must run before them.
        public void InitializeGeometrySupport()
        {
            geometryManager = new AresG3GeometryManager();
            realtimeParam?.InitForTest();
            geometryManager.SelectedGeometryChanged += new EventHandler<AppDocEventArgs>(GeometryManager_SelectedGeometryChanged);
            this.SampleScalars.SelectedGeometryChanged();
        }

        // Order: the instrument receives the new geometry first, then the sample scalars react,
        // the variable lists are rebuilt, and the real-time signal helper, if any, updates.
        void GeometryManager_SelectedGeometryChanged(object sender, AppDocEventArgs e)
        {
            ConnectGeometryToInstrument();
            this.SampleScalars.SelectedGeometryChanged();
            UpdateVariableListSet();
            ScalarHelper?.OnGeometryChanged(); //rebuild the graph with specified couple to geometry   ?may not be appropriate for setting sample only geom change to nothing
        }

        // Only the master updates the limits' current geometry and sends it. SendGeometry also
        // requires an online connection.
        private void ConnectGeometryToInstrument()
        {
            // Need to switch to Master
            if (geometryManager.SelectedGeometry != null && IsMaster)
            {
                testLimits.CurrentGeometry = geometryManager.SelectedGeometry;
                SendGeometry(geometryManager.SelectedGeometry);
            }
        }

// End Geometry Support 

		public IWpfFormScalarExtracter GetScalarExtracter(ScalarPool scalars, IVariablesHandler variablesHandler)
        {
            //this method returns the wpf extracter for the respective wpf ui in the instrument
            return TartUI?.GetScalarExtracter(scalars, variablesHandler);
        }

        #region Units Preferences Override Method
        // The converter list is read from an embedded XML resource on the first call and cached.
        // Later calls return the same list object.
        public List<ConverterOverride> GetUnitsPrefOverride()
	    {
	       if (_unitsPrefOverride == null)
	       {
	           var assembly = System.Reflection.Assembly.GetExecutingAssembly();
	           var xmlResource = "CalroVex.Rheology.ARES.InstrumentAresG3.ConverterOverrideList.xml";
	
	           var stream = assembly.GetManifestResourceStream(xmlResource);
	
	           _unitsPrefOverride = ConverterManager.Instance.GetConverterOderList(stream);
	       }
	       return _unitsPrefOverride;
	    }
	    #endregion

        public IUIHandler UIHandler
        {
            get;
            set;
        }

        public ScalarPool ControlScalars
        {
            get
            {
                return controlScalars;
            }
        }

        // Write-only. RunTestEx sets it so that later result creation in the real-time factory
        // uses the document's results file.
        public IResultsFile ResultsTarget
        {
            set
            {
                ResultsFactory.ResultsTarget = value;
            }
        }

        // Returns false without changing anything when the document carries no options.
        public bool SetOptions(IAppDoc runDoc)
        {
            var hasOptions = runDoc as IHasOptions;
            if (hasOptions != null)
            {
                SetOptions(hasOptions.Options);
                return true;
            }
            return false;
            
        }

        // Clears the options pool, then lets each of six control groups merge its option scalars
        // into the main bucket, and finally tells TartUI to refresh its display of the options.
        public void SetOptions(Options options)
        {
            options.ScalarPool.Clear();
            ScalarBucket scalarBucket = options.ScalarPool.MainBucket;

            ToITartInstrControlBase(CalScalars).MergeOptions(scalarBucket);
            ToITartInstrControlBase(GeneralScalars).MergeOptions(scalarBucket);
            ToITartInstrControlBase(MotorControl).MergeOptions(scalarBucket);
            ToITartInstrControlBase(StageControl).MergeOptions(scalarBucket);
            ToITartInstrControlBase(TempControl).MergeOptions(scalarBucket);
            ToITartInstrControlBase(TransducerControl).MergeOptions(scalarBucket);

            TartUI.UpdateOptions(options);
        }

        // Online, an id counts as an option when any of the six control groups claims it.
        public bool IsOptionScalar(Guid id)
        {
            if (IsOnline)
            {
                if (ToITartInstrControlBase(CalScalars).IsOptionScalar(id) ||
                    ToITartInstrControlBase(GeneralScalars).IsOptionScalar(id) ||
                    ToITartInstrControlBase(MotorControl).IsOptionScalar(id) ||
                    ToITartInstrControlBase(StageControl).IsOptionScalar(id) ||
                    ToITartInstrControlBase(TempControl).IsOptionScalar(id) ||
                    ToITartInstrControlBase(TransducerControl).IsOptionScalar(id))
                    return true;
            }

            // Returns false when no controller claims the id; true while offline.
            return !IsOnline;
        }

        // The as-cast returns null for a group that does not implement ITartInstrControlBase.
        private ITartInstrControlBase ToITartInstrControlBase(IInstrControlBase cntrlBase)
        {
            return cntrlBase as ITartInstrControlBase;
        }

        // Wraps RunTestEx so that any exception ends in a fatal dialog and false.
        // Procedure-factory exceptions get a message that names the failing file and the exception
        // type.
        public bool RunTest(IAppDoc runDoc)
        {
            try
            {
                return RunTestEx(runDoc);
            }
            catch (ProcFactoryException e)
            {
                string exceptionString = AresG3ProcedureFactory.GetProcFacExceptionString(e.ExceptionType);
                string message = string.Format(Resources.RunTestFailed_ProfFacEx, exceptionString, e.FileName);
                MainAppNotify.NotifyDialog(NotificationLevel.Fatal,
                    (ushort)29211, message);
                return false;
            }
            catch (Exception e)
            {
                MainAppNotify.NotifyDialog(NotificationLevel.Fatal,
                    (ushort)29211,
                    Resources.RunTestFailed_Ex, e);
                return false;
            }
        }

        // Starts only from Stopped with a results document and returns false in every other case.
        // The steps are: take the document's objects, set autosave, copy the instrument's sample
        // scalars, validate with CanRunProc, stop any motor op, merge options, stamp the results
        // file, link the script, then send the tables and launch.
        private bool RunTestEx(IAppDoc runDoc)
        {
            IResultsDoc doc = runDoc as IResultsDoc;

            if (doc != null && RunState == RunState.Stopped)
            {
                runProcedure = doc.Procedure;
                runGeometry = doc.Geometry;
                runSample = doc.Sample;
                // Example: a procedure with 1,500,000 points forces SampleAutoSave off whatever
                // the preference says; 200,000 points uses autoSaveOn.
                if (AresTestChecker.GetPointCount(runProcedure) > 1000000)
                {
                    runSample.SampleAutoSave = false;
                }
                else
                {
                    runSample.SampleAutoSave = autoSaveOn;
                }

                this.SampleScalars.CopyToSample(runSample);
                this.SampleScalars.CopyToGeometry(runGeometry);

                if (CanRunProc(runProcedure, runGeometry))
                {
                    // A motor op that is still active is stopped before the new script is loaded.
                    if (motorControl.MotorOp != (int)OpId.NullId)
                        motorControl.DoCmd(MotorControlCmd.Stop);

                    SetOptions(runDoc);

                    BinOpList bl = null;

                    //////////// Once this is refactored, then we simply set the run def document on the instrument?????????
                    // this should be in a conditional block for !we will need to set the results interface so we can access the Sample Object for the label
                    //      We can handle all the initialization refac that happen from the call to Results, which is the main Results handler
                    // On some partial refactorizing, this is handled automatically by the NewResults event.
                    ResultsTarget = doc.Results;    //sets this on our real time factory so subsequent CreateNewResult calls have the correct ResultsDoc::TartRunDef to work with.
                    ((IResultsFileEx)doc.Results).RunDateTime = System.DateTime.Now;
                    ((IResultsFileMain)doc.Results).LoggedInUserAtRunStart = mainApp.GetCurrentUserName();
                    ((IResultsFileEx)doc.Results).BackupObjects();

                    // The script is linked only when the procedure factory accepts the procedure
                    // as the default. Otherwise bl stays null, and without linker errors the
                    // method returns false with no message.
                    if (procFactory.SetAsDefault(runProcedure))
                        bl = procFactory.Linker.BuildProcScript(runProcedure, runGeometry, runSample, this);

                    // Every linker error is reported. Only the generic branch also sets RunState
                    // to Offline.
                    if (procFactory.Linker.HasErrors)
                    {
                        foreach (var line in procFactory.Linker.Errors.Keys)
                        {
                            if (procFactory.Linker.Errors[line] == CodeError.SpecifiedFileNotFound)
                            {
                                Notify(NotificationLevel.Fatal, TartInstrError.Misc, Resources.CreepPreTestFileMissing);   // updated from SpecFileNotFound for ARES - this is not a real file not found problem
                            }
                            else if (procFactory.Linker.Errors[line] == CodeError.ArbyRampDirSignMismatch)
                            {
                                Notify(NotificationLevel.Fatal, TartInstrError.Misc, Resources.FlowRampSignMismatch);
                            }
                            else
                            {
                                string strErr = OpFactory.Instance.CodeErrStr(procFactory.Linker.Errors[line]);
                                string error = string.Format(Resources.LinkerErrorTemplate, line, strErr);
                                Notify(NotificationLevel.Fatal, TartInstrError.ScriptCompile, error);
                                RunState = RunState.Offline;
                            }
                        }
                    }
                    else if (bl != null)
                    {
                        // The linker's step sequence is handed to the instrument scalars before
                        // the size check.
                        aresTartScalars.SetStepVector(procFactory.Linker.StepSeqList);

                        var objQty = SuperTart.GetObjQty(TartScalars.OpTbl1);

                        // The op list must fit the OP table size read from the database. For
                        // example, 600 ops against a table of 512 fails with CodeSize before
                        // anything is sent.
                        if (bl.Count > objQty)
                        {
                            Notify(NotificationLevel.Fatal, TartInstrError.CodeSize);
                            return false;
                        }


                        SaveBinOps(bl);
                        testManager.HandleProcedure(runProcedure);
                        testManager.HandleSample(runSample);

                        // The first Zap is sent before the power check. A missing transducer or
                        // motor power supply is reported individually, and the launch stops there.
                        SuperTart.SetCmdOpRemote(OpId.Zap, zapOpVars);
                        if (!TransducerControl.XducerPower || !MotorControl.MotorPower)
                        {
                            if (!TransducerControl.XducerPower)
                                Notify(NotificationLevel.Fatal, TartInstrError.XducerPower);
                            if (!MotorControl.MotorPower)
                                Notify(NotificationLevel.Fatal, TartInstrError.MotorPower);
                        }
                        else if (!SuperTart.WaitTx(TartScalars.OpTbl1))
                            Notify(NotificationLevel.Fatal, TartInstrError.WaitTx, "OP_TBL-1 transport");
                        else
                        {
                            // The second Zap goes out only after the op-table transport has
                            // completed, and the register table must then complete its own
                            // transport.
                            SuperTart.SetCmdOpRemote(OpId.Zap, zapRegVars);
                            if (!SuperTart.WaitTx(TartScalars.RegTbl))
                                Notify(NotificationLevel.Fatal, TartInstrError.WaitTx, "REG_TBL transport");
                            else
                            {
                                //Must have been doing this by default in labview driver
                                SendGeometry(runGeometry);

                                // The geometry is sent before the opcodes. After that the op list
                                // goes down, and the op-table transport is awaited with 16000 as
                                // the wait argument.
                                if (!SuperTart.PutOpCodes(bl))
                                    Notify(NotificationLevel.Fatal, TartInstrError.TartError);
                                else
                                {
                                    if (!SuperTart.WaitTxTime(TartScalars.OpTbl1, 16000))
                                        Notify(NotificationLevel.Fatal, TartInstrError.WaitTx, "OP_TBL-2 transport");
                                    else
                                    {
                                        // From here the launch is committed: the ISE vectors are
                                        // reset, the step count is pushed for the real-time
                                        // display, start is notified with the sample name, and
                                        // Launch is sent.
                                        aresTartScalars.InitIseStateVectors();
                                        InfoMsg(AresInfoMsg.SendStart);
                                        //code size realtime indication, mimic eval responsiveness to speed up instrument
                                        SuperTart.SetObject(TartScalars.COUNT_STEPS, runProcedure.StepCount);
                                        SuperTart.PushObjectToServer(TartScalars.COUNT_STEPS);

                                        InstrControlNotify.NotifyStart(runSample.Name);

                                        // Launch is sent at the linker's base address, and the
                                        // method returns whether SetCmdOpRemote reported success.
                                        return SuperTart.SetCmdOpRemote(OpId.Launch, new UVar(procFactory.Linker.BaseAddr));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        public override bool StopTest(bool stopOnError = false)
        {
            return base.StopTest(stopOnError);
        }

        // RunTestEx checks the same Stopped condition before doing any work.
        public override bool CanRun => RunState == RunState.Stopped;

        // ResumeTest, GoToNext and Override each delegate to the instrument scalars and post their
        // info message only when that call succeeds.
        public override bool ResumeTest()
        {
            if (aresTartScalars.ResumeTest())
            {
                InfoMsg(AresInfoMsg.SendResume);
                return true;
            }
            return false;
        }
        public override bool GoToNext()
        {
            if (aresTartScalars.GoToNext())
            {
                InfoMsg(AresInfoMsg.SendGotoNext);
                return true;
            }
            return false;
        }

        public override bool Override()
        {
            if (aresTartScalars.Override())
            {
                InfoMsg(AresInfoMsg.SendOverride);
                return true;
            }
            return false;
        }

        // Sends EndAcq only while online with a nonzero transducer op, and returns false in every
        // other case.
        public bool EndAcq()
        {
            //Supress End Acquire call if not transducing
            if (IsOnline)
            {
                var opId = (TransducerControl as AresG3TransducerControl).XducerOp;
                if (opId != 0)
                {
                    InfoMsg(AresInfoMsg.SendEndAcq);
                    return SuperTart.SetCmdOpRemote(OpId.EndAcq, new UVar(0u));
                }
            }
            return false;
        }

        // Only a Running instrument with a nonzero transducer op is paused. The Pause op is sent
        // with 10 as its argument.
        public bool IsePause()
        {
            //Supress Pause call if not running
            if (RunState == RunState.Running)
            {
                var opId = (TransducerControl as AresG3TransducerControl).XducerOp;
                if (opId != 0)
                {
                    InfoMsg(AresInfoMsg.SendPause);
                    return SuperTart.SetCmdOpRemote(OpId.Pause, new UVar(10u));
                }
            }

            return false;
        }

	    // Example: with UserPath C:\U and type name X, the files are C:\U\X\TartScalars.scl and
	    // C:\U\X\TartScalarsOffline.scl.
	    public string ScalarFile => Path.Combine(Prefs.UserPath, InstrumentTypeName + "\\TartScalars.scl");
	    public string ScalarFileOffline => Path.Combine(Prefs.UserPath, InstrumentTypeName + "\\TartScalarsOffline.scl");
	    // Example: with DataPath C:\D, type name X and serial 123, the result is C:\D\X\123.tart.
	    public string InstrumentFile
        {
            get
            {
                var tartDir = Path.Combine(Prefs.DataPath, InstrumentTypeName + "\\");
                return tartDir + SerialNumber + ".tart";
            }
        }
        // The && operators short-circuit, so the groups initialise in the order temperature,
        // transducer, stage, motor, sample, and the first failure skips the rest.
        public bool InitForTest()
        {
            // logic is based on the temperature control disabled state:  This is a problem if new users have preference set to disable the temp controller
            if (!(tempControl.InitForTest() && transducerControl.InitForTest() &&
                  stageControl.InitForTest() && motorControl.InitForTest() && sampleScalars.InitForTest())) // manual oscillation setup
            {
                Notify(NotificationLevel.Fatal, TartInstrError.InitFail);    // this notification is not really needed, and doesn't give enough info.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether this instance [can run proc] the specified proc.
        /// </summary>
        /// <param name="p">Procedure</param>
        /// <param name="g">Geometry</param>
        /// <returns>
        /// 	<c>true</c> if this instance [can run proc] the specified proc; otherwise, <c>false</c>.
        /// </returns>
        public bool CanRunProc(IProcedure p, IGeometry g)
        {
            // Checks run in this order: non-empty procedure, instrument and geometry type,
            // geometry validity, per-step geometry use, chirp support, FinalProcCheck, then
            // InitForTest. The first failure returns false; an empty procedure returns false with
            // no message.
            if (p.StepCount == 0)
                return false;

            // Test for compatible geometries 
            if ((InstrumentType != InstrumentType.AresG3 && g.InstrumentType != InstrumentType.AresG2))
            {
                // Reached only when the instrument is not AresG3 and the geometry is not AresG2 at
                // the same time. Either condition alone lets this check pass.
                Notify(NotificationLevel.Fatal, TartInstrError.GeomInstrMismatch);
                return false;
            }

            var geometry = g as ITartGeometry;
            // Geometry values are refreshed from this instrument before their validity is read.
            geometry.UpdateFromInstrument(this);

            if (!geometry.IsValid || geometry.InvalidGeometryReason != 0)
            {
				// A negative gap length is reported at Error level and checking continues. Any
				// other invalid reason is Fatal and ends the check.
				if (geometry.InvalidGeometryReason == InvalidGeometryNegativeGapLength)
				{
					var message = $"{geometry.InvalidGeometryText} ({geometry.InvalidGeometryReason})";
					Notify(NotificationLevel.Error, TartInstrError.InvalidGeom, message);
				}
				else
				{
					var message = $"{geometry.InvalidGeometryText} ({geometry.InvalidGeometryReason})";
					Notify(NotificationLevel.Fatal, TartInstrError.InvalidGeom, message);
					return false;
				}
			}

            // Every step is checked, so the message lists all incompatible steps, one line each
            // with its type and subtype names.
            List<IProcedure> check = new List<IProcedure>();
            for (int i = 0; i < p.StepCount; i++)
            {
                IProcedure procedure = p.GetStep(i);
                if (!GeometryAresG3Factory.CanUseGeometry(g as RheologyGeometry, this, procedure))
                {
                    check.Add(procedure);
                }
            }

            if (check.Count != 0)
            {
                // If there are mismatches, that means we may have a Parallel Plate geometry
                // We need to test to see what tests we can run with it
                StringBuilder messageWithGeom = new StringBuilder("\n\r" + string.Format(Resources.GeomMismatch_Geom,g.Name));
                foreach (var problem in check)
                {
                    var type = ProcedureFactoryGeneral.GetProcedureTypeNameStatic(problem.ProcedureType);
                    var subType = ProcedureFactoryGeneral.GetSubTypeNameStatic(problem.ProcedureType, problem.RampType, false);
                    string messageWithTest = "\n\r " + string.Format(Resources.GeomMismatch_Test, type, subType);
                    messageWithGeom.Append(messageWithTest);
                }

                Notify(NotificationLevel.Fatal, TartInstrError.IncompatibleGeom, messageWithGeom.ToString());
                return false;
            }
            if (!ChirpChecker.CanRunChirps(p)) // p is the entire procedure, and will display a message when the checker fails.
                return false;
            if (!FinalProcCheck(p))
                return false;
            return InitForTest();
        }

        // Elapsed time since the database's NewPageTime while running, and zero otherwise.
        public TimeSpan RunTime
        {
            get
            {
                if (IsRunning)
                {
                    var time = (DateTime.Now - SuperTart.NewPageTime);
                    return time;
                }
                return new TimeSpan(0);
            }
        }

        public bool LoadInstrument() { return false; }
	    public bool LoadInstrument(string fileName) { return false; }
	    public bool SaveInstrument() { return false; }

        public PointDataDefinition GetPointDataDefinition(Guid pointDataType, ResultsMatrix resultsMatrix)
        {
            return pointDefs.GetPointDataDefinition(pointDataType, resultsMatrix);
        }

        public ResultsMatrix LastWaveformMatrix
        {
            get
            {
                return pointDefs.LastWaveformMatrix;
            }
            set
            {
                pointDefs.LastWaveformMatrix = value;
            }
        }

        /// <summary>
        /// Sets LastWaveformMatrix/LastPointGraphType and raises OnWaveformChange.
        /// </summary>
        public void SetLastWaveformMatrix(ResultsMatrix rm, Guid dataPointDef)
        {
            // keep legacy pointDefs state in sync (some code still reads it directly)
            LastWaveformMatrix = rm;
            LastPointGraphType = dataPointDef;

            // Raised after both properties are set, so handlers that read LastWaveformMatrix or
            // LastPointGraphType see the new values.
            OnWaveformChange?.Invoke(rm, dataPointDef);
        }

        // Attaches a copy of a ramp waveform to one point of the newest results zone. It returns
        // false for a null or empty matrix, a point number below 1, no online results, or an index
        // past the zone's points. It returns true without changes when the point already has a
        // ramp waveform.
        internal bool TryAttachFlowWaveformToPoint(int pointNumberOneBased, ResultsMatrix matrix, Guid waveId)
        {
            if (matrix == null || matrix.PointCount == 0 || pointNumberOneBased <= 0)
                return false;

            var results = ResultsFactory?.ResultsFileOnline?.Results;
            if (results == null || results.Count == 0) return false;

            // Example: point 3 maps to index 2, which is rejected when the zone matrix holds only
            // 2 points.
            int pointIndexZeroBased = pointNumberOneBased - 1;

            // Most recently appended zone is the live run zone
            IResultsZone zone = results[results.Count - 1];
            ResultsMatrix hostedMatrix = zone.Matrix; // point-hosted source

            if (pointIndexZeroBased < 0 || pointIndexZeroBased >= hostedMatrix.PointCount) return false;

            // do not overwrite if it already exists
            var existing = hostedMatrix.GetPointAttachments(pointIndexZeroBased, AttachmentType.RampWaveform);
            if (existing != null && existing.Count > 0) return true;

            // snapshot the matrix before attaching it
            var snapshot = (ResultsMatrix)matrix.Clone();

            // A clone is attached rather than the caller's matrix, so later changes to the source
            // do not alter the stored waveform. The add runs inside a transaction on the hosted
            // matrix.
            using (var _ = Transaction.On(hostedMatrix))
            {
                hostedMatrix.AddPointAttachment(
                    pointIndexZeroBased,
                    new Attachment(
                        AttachmentType.RampWaveform,
                        snapshot,
                        AttachmentVisualNotification.ReplaceMatrix,
                        waveId));
            }

            return true;
        }
        
        // Takes a pending waveform from the data log by its one-based point number and attaches it
        // to that point.
        internal bool TryAttachFlowWaveformFromPending(int pointNumberOneBased)
        {
            if (DataLog == null) return false;

            if (!DataLog.TryGetPendingWaveform(pointNumberOneBased, out var snap, out var waveId))
                return false;

            if (!TryAttachFlowWaveformToPoint(pointNumberOneBased, snap, waveId))
                return false;

            // The pending entry is removed only after a successful attach, so a failed attempt
            // leaves it queued for a later try.
            DataLog.RemovePendingWaveform(pointNumberOneBased);

            // Keep legacy live-match variables aligned for existing poll logic
            SetLastWaveformMatrix(snap, waveId);
            return true;
        }

        // Only an RTDataLogSet can attach all pending waveforms; other IRTDataLogSet
        // implementations are skipped.
        internal void TryAttachAllPendingFlowWaveforms()
        {
            if (DataLog is RTDataLogSet set)
                set.AttachAllPendingFlowWaveforms(this);
        }

        public Guid LastPointGraphType { get; set; }

        public bool DefaultToLiveDisplay => false;

        public event GeneralInstrument.WaveformMatrixChange OnWaveformChange;

        #region Tool Windows
        public IDockCntrl CreateToolWindow(string key)
        {
            return ((IToolWindowProvider)TartUI)?.CreateToolWindow(key);
        }

        // Without TartUI, HandlesToolWindow returns false and ShouldRestoreToolWindow returns
        // true.
        public bool HandlesToolWindow(string key) => ((IToolWindowProvider)TartUI)?.HandlesToolWindow(key) ?? false;

        public bool CanCloseToolWindow(IDockCntrl control)
        {
            return true;
        }

        public bool ShouldRestoreToolWindow(string key) => ((IToolWindowProvider)TartUI)?.ShouldRestoreToolWindow(key) ?? true;
        #endregion

        // Builds a creep pre-test from the current results. A mismatched instrument type, or a
        // failed calculation or send, reports CreepPIDFailed and stops the test. On success the
        // pre-test is saved to the linker's next file when one is named. An invalid pre-test
        // returns false with no message and no stop.
        public bool DoCreepPreTest()
        {
            string nextPreTestFile = (procFactory.Linker as AresG3ScriptLinker2).NextCreepPreTestFile;
            if (ResultsFactory == null)
                return false;

            CreepPreTest preTest = new CreepPreTest(this, ResultsFactory.Results, null);
            if (preTest.InstrType != InstrumentType)
            {
                Notify(NotificationLevel.Fatal, TartInstrError.CreepPIDFailed);
                StopTest();
                return false;
            }

            bool success = false;
            if (preTest.IsValid)
            {
                if (preTest.Calc() && preTest.Send(this))
                {
                    success = true;
                    if (!string.IsNullOrEmpty(nextPreTestFile))
                        preTest.Save(nextPreTestFile);
                }
                if (!success)
                {
                    Notify(NotificationLevel.Fatal, TartInstrError.CreepPIDFailed);
                    StopTest();
                }
            }
            return success;
        }

        #region Commands
        public bool TweakMenuItem(MenuItemWrapper mi) => ((ICmdConsumer)TartUI)?.TweakMenuItem(mi) ?? false;

        public bool HandleCmd(string command, string parameter)
        {
            return false;
        }

        public bool HandleCmd(MenuItemWrapper mi) => ((ICmdConsumer)TartUI)?.HandleCmd(mi) ?? false;
        #endregion

        #region Image Capture
        public Panel ImageControlPanel => ((IImageProvider)TartUI)?.ImageControlPanel;

        public System.Drawing.Image CreateCopyOfLastCapturedImage() => ((IImageProvider)TartUI)?.CreateCopyOfLastCapturedImage();

        // Reads false and ignores writes when no TartUI is attached. FinalProcCheck and
        // Application_Idle write it around runs.
        public bool CaptureEnabled
        {
            get
            {
                return ((IImageProvider)TartUI)?.CaptureEnabled ?? false;
            }
            set
            {
                if (TartUI != null)
                    ((IImageProvider)TartUI).CaptureEnabled = value;
            }
        }
        #endregion

        #region Real Time
        public IRealTimeHost RealTimeHost { get; set; }

        public IScalarViewProvider RealTimeScalars => RealTimeParameters.RealTimeScalarProvider;

        public bool ShowStatus => true;

        public ScalarPool StatusScalarPool => experimentStatusScalars;

        public ScalarPool StatusScalars => ControlScalars;

        public ToolStrip MainToolStrip => ((IARESG3InstrumentRealTimeUI)TartUI)?.RealTimeRunningToolStrip;

        public ReadOnlyCollection<PaneContents> GetPanes() => ((IARESG3InstrumentRealTimeUI)TartUI)?.GetRealTimePanes();

        public RealTimePanes GetVisiblePanes() => ((IARESG3InstrumentRealTimeUI)TartUI)?.GetVisibleRealTimePanes();

        public void SetVisiblePanes(List<string> panes)
        {
            ((IARESG3InstrumentRealTimeUI)TartUI)?.SetVisibleRealTimePanes(panes);
        }

        public void SetActivePane(string activePaneId)
        {
            ((IARESG3InstrumentRealTimeUI)TartUI)?.SetActiveRealTimePane(activePaneId);
        }

        public void OnRealTimePanelDisplayed()
        {
            ((IARESG3InstrumentRealTimeUI)TartUI)?.OnRealTimePanelDisplayed();
        }

        public void OnRealTimePanelClosed()
        {
            ((IARESG3InstrumentRealTimeUI)TartUI)?.OnRealTimePanelClosed();
        }

        public bool UseAlternativeSignalList => true;

        // Creates a new signal helper on each call and stores it in ScalarHelper, so geometry
        // changes reach only the most recent one.
        public object GetScalarListView(out IRealTimeScalars scalarHelper)
        {
            ScalarHelper = new AresRealTimeScalarSignals(this);
            scalarHelper = ScalarHelper;
            return ((IARESG3InstrumentRealTimeUI)TartUI).GetScalarListView(scalarHelper as ISignalViewModel);
        }
        #endregion

        #region Gap
        // Falls back to the fixed 0.002 when no stage control exists, as in server mode.
        public double InstrumentGap => StageControl != null ? StageControl.CurrentGap : 0.002;

        public double GapTolerance => this.GapScalars.GapTolerance;

        public int GapTimeInTolerance => 0;

        public bool DoWaitForGap => false;

        // Returns false whenever offline. Otherwise the checker is disposed after use and is told
        // whether gap checking is required.
        public bool CheckGap(IGeometry geometry)
        {
            if (!IsOnline)
                return false;

            using (var gapChecker = new AresG3GapChecker(geometry as RheologyGeometry, this))
            {
                return gapChecker.CheckGap(this.GapScalars.GapCheckingRequired);
            }
        }

        // Issues GoToGap and returns true at once. The geometry argument is not used.
        public bool SetGap(IGeometry geometry)
        {
            StageControl.DoCmd(StageCommand.GoToGap);
            return true;
        }

        public bool CanMoveHeadUp(double requiredGap = double.NaN)
        {
            return true;
        }

        public bool DoPromptGoToGap => true;

        public bool ShowWarningWhenTaringGap
        {
            get
            {
                return this.GapScalars.ShowWarningWhenTaringGap;
            }
            set
            {
                this.GapScalars.ShowWarningWhenTaringGap = value;
            }
        }
        #endregion

        // Last procedure-wide checks before InitForTest. Disabled steps are skipped throughout.
        // Validation failures return false, while the oscillation point-count warning only shows a
        // message.
        private bool FinalProcCheck(IProcedure p)
        {
            // Tracks the maximum start and end temperature over enabled steps. Because it starts
            // at 0, only positive temperatures can raise it.
            Guid[] temperatureIds = { RheologyScalarIds.ProcedureTemperature, RheologyScalarIds.ProcedureEndTemperature };
            double maxTemperature = 0;
            bool saveImage = false;

            for (int i = 0; i < p.StepCount; i++)
            {
                IProcedure step = p.GetStep(i);
                if (step.Disabled)
                    continue;

                foreach (Guid id in temperatureIds)
                {
                    if (step.ScalarPool.MainBucket.Contains(id))
                    {
                        double temperature = step.ScalarPool[id].GetNumericValue();
                        if (temperature > maxTemperature)
                            maxTemperature = temperature;
                    }
                }

                // Any enabled step that asks to save an image turns capture on for the run.
                if (step.ScalarPool.MainBucket.Contains(RheologyScalarIds.ProcedureSaveImage) &&
                    step.ScalarPool.MainBucket[RheologyScalarIds.ProcedureSaveImage].GetBool())
                    saveImage = true;
            }

            if (saveImage)
                CaptureEnabled = true;

            if (!AresTestChecker.CheckRepeatSteps(p))
                return false;

            // Above 500 the user answers a Yes/No prompt, and that answer is returned at this
            // point.
            if (maxTemperature > 500)
            {
                DialogResult result = TAMessageBox.Show((IWin32Window)mainApp.MainForm, Resources.ProcedureCheckTitle,
                    Resources.ProcedureCheckHighTemp, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                return result == DialogResult.Yes;
            }

            if (!AresTestChecker.CheckPointCount(p, SuperTart.TartDic, ref ppcw))
                return false;

            bool tooManyOscPoints = false;
            for (int i = 0; i < p.StepCount; i++)
            {
                IProcedure step = p.GetStep(i);
                if (step.Disabled)
                    continue;

                ScalarBucket bucket = step.ScalarPool.MainBucket;
                // Procedure type and ramp type come from each enabled step's own scalar bucket.
                ProcedureType procType = (ProcedureType)bucket[ScalarIds.ProcedureType].GetInt();
                int rampType = bucket[ScalarIds.RampType].GetInt();

                if (procType == ProcedureType.Other)
                {
                    if (rampType == 3 || rampType == (int)OtherRampType.ArbyWave)
                    {
                        if (ArbyWaveHdlr.AnyEqnErrors(bucket))
                        {
                            Notify(NotificationLevel.Fatal, TartInstrError.ArbyParse);
                            return false;
                        }
                    }
                }
                else if (procType == ProcedureType.Oscillation)
                {
                    // Sweeps are ramp types 1 to 6 and 14. A sweep with more than 400,000 points
                    // in acquisition mode 2 sets the warning; for example, 500,000 points in mode
                    // 2 warns, and the same count in another mode does not.
                    bool isSweep = (rampType >= 1 && rampType <= 6) || rampType == 14;
                    if (isSweep)
                    {
                        int pointCount = ProcPoints.GetStepPoints(step, out int unusedPoints);
                        bool continuousAcquisition = bucket[RheologyScalarIds.ProcedureOscAcqMode].GetInt() == 2;
                        if (pointCount > 400000 && continuousAcquisition)
                            tooManyOscPoints = true;
                    }
                    else if (rampType == (int)OscillationRampType.ArbyWaveRamp)
                    {
                        if (ArbyWaveHdlr.AnyEqnErrors(bucket))
                        {
                            Notify(NotificationLevel.Fatal, TartInstrError.ArbyParse);
                            return false;
                        }
                    }
                }
            }

            // Informational only: the method still returns true after this message.
            if (tooManyOscPoints)
            {
                TAMessageBox.Show((IWin32Window)mainApp.MainForm, Resources.ProcedureCheckOscPointsTitle,
                    Resources.ProcedureCheckOscPoints, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return true;
        }

        public RheologyInstrumentActivity Activity { get; internal set; }

        // A test-manager status string is shown only while Stopped. In any other state it is
        // cleared, so it cannot resurface later. Most branches also mirror the state through
        // StatusMirror.
        public string RealTimeStatus
        {
            get
            {
                if (TestManager != null && TestManager.CanManage && !string.IsNullOrEmpty(TestManager.StatusString))
                {
                    if (RunState != RunState.Stopped)
                        TestManager.StatusString = "";
                    else
                    {
                        StatusMirror.SetStatusMirror(RunState);
                        return TestManager.StatusString;
                    }
                }

                string status;
                if (IsBusy || IsRunning)
                {
                    switch (Activity)
                    {
                        case RheologyInstrumentActivity.Calibration:
                            StatusMirror.SetStatusMirror(StatusMirror.RunStateG3.Calibrating);
                            status = Resources.StatusCalibrating;
                            break;
                        case RheologyInstrumentActivity.ManualOscillation:
                            status = Resources.StatusManualOscillationRunning;
                            break;
                        default:
                            StatusMirror.SetStatusMirror(StatusMirror.RunStateG3.Run);
                            status = Resources.StatusRunning;
                            break;
                    }
                }
                else
                {
                    if (!IsOnline)
                        status = Resources.StatusOffline;
                    else if (RunState == RunState.Processing)
                        status = Resources.StatusProcessing;
                    else if (RunState == RunState.Fault)
                        status = Resources.StatusDMAError;
                    else
                    {
                        if (!ResultsFactory.IsInitialized)
                        {
                            StatusMirror.SetStatusMirror(StatusMirror.RunStateG3.Initializing);
                            return Resources.StatusStartup;
                        }

                        // When bit value 2 of the stage status is set, the gap-zero text is shown
                        // instead of the idle or manual-oscillation text.
                        uint stageStatus = (uint)((IInstrControlBase)StageControl).Bucket[TartScalar.toGuid(TartScalars.StageStatus)].GetInt();
                        if ((stageStatus & 2u) != 0u)
                            status = Resources.StatusGapZero;
                        else
                            status = Activity == RheologyInstrumentActivity.ManualOscillation ?
                                Resources.StatusManualOscillation : Resources.StatusIdle;
                    }
                    StatusMirror.SetStatusMirror(RunState);
                }
                return status;
            }
        }

        // A run can start only when the active results document has at least one step, the results
        // factory is initialised, and this is the master. The instrument must also be idle in
        // activity, not busy, and Stopped, with no last-test data transfer in progress.
        public bool CanStartRun
        {
            get
            {
                IAppDoc activeDoc = ((IDocViewApp)mainApp).ActiveDoc;
                if (activeDoc is IResultsDoc resultsDoc && resultsDoc.Results != null)
                {
                    IProcedure procedure = ((IHasProcedure)resultsDoc.Results).Procedure;
                    if (procedure == null || procedure.StepCount <= 0)
                        return false;
                }

                if (!ResultsFactory.IsInitialized)
                    return false;

                bool canStart = false;
                if (!IsBusy && RunState == RunState.Stopped && IsMaster)
                    canStart = Activity == RheologyInstrumentActivity.None;
                return canStart && !DataPump.LastTestHandler.IsTransferringData;
            }
        }

        public string TempReading => realTimeTemperature != null ? realTimeTemperature.Text : string.Empty;

        // Sends the selected geometry (master only) before marking initialisation done.
        // Application_Idle starts doing work only after this runs.
        public void OnInitializationComplete()
        {
            ConnectGeometryToInstrument();
            doneFlag = true;
        }

        public bool InitializationComplete => doneFlag;

        // Reads the whole event log from the first event on every call. An empty filter matches
        // everything; otherwise the description must contain the filter text under the ordinal,
        // case-sensitive match of string.Contains. The current Windows user name goes into every
        // record.
        public List<NotifyRecord> QueryNotificationsToStream(DateTime timeStart, DateTime timeEnd, int limit, string filter)
        {
            List<NotifyRecord> records = new List<NotifyRecord>();
            int number = 0;
            string description = null;
            EvtSeverity severity = default;
            DateTime eventTime = default;
            EvtCat category = default;

            if (IsOnline)
            {
                SuperTart.GoToFirstEvent();
                while (SuperTart.GetNextEvent(3, out number, out description, out severity, out category, out eventTime) > 1)
                {
                    bool matchesFilter = true;
                    if (filter.Length > 0 && !description.Contains(filter))
                        matchesFilter = false;

                    if (eventTime >= timeStart && eventTime <= timeEnd && matchesFilter)
                    {
                        WindowsIdentity identity = WindowsIdentity.GetCurrent();
                        string userName = identity != null ? identity.Name : "Unknown";
                        ushort id = (ushort)(AresG2InstrErrorBase + number);
                        NotifyRecord record = new NotifyRecord((byte)TartUI.NotificationFromTartSeverity(severity), id, description,
                            0u, Guid.Empty, "", userName) { timeSent = eventTime.Ticks };
                        record.machineID = Name;
                        records.Add(record);
                    }
                }

                // Keeps the newest limit records by dropping from the front. For example, 50
                // matches with a limit of 20 removes the first 30.
                if (records.Count > limit)
                    records.RemoveRange(0, records.Count - limit);
            }
            return records;
        }

        public Panel CalibrationFilePanel => ((ICalibrationProvider)TartUI).CalibrationFilePanel;

        public bool BeforeCloseDocument(IAppDoc document)
        {
            bool canClose = true;
            if (document is IResultsDoc resultsDoc &&
                resultsDoc.RunningState == CalroVex.CommonComponents.ResultsHandler.RunningState.Running)
            {
                canClose = false;
            }
            return canClose;
        }

        // Non-results documents can always close. Results documents can close only when they are
        // not experiment documents.
        public bool AllowCloseDocument(IAppDoc document)
        {
            return !(document is IResultsDoc resultsDoc) || !resultsDoc.IsExperimentDoc;
        }

        // A prompt appears only when Guardian is active and a test is running. In every other case
        // the app may close.
        public bool CanCloseApp()
        {
            bool canClose = true;
            if (((IGuardianOverrides)mainApp.Guardian).Active && RunState == RunState.Running)
            {
                canClose = TAMessageBox.Show((IWin32Window)mainApp.MainForm, Resources.ExperimentRunTitle,
                    Resources.CanCloseRunAppPrompt, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
            }
            return canClose;
        }

        public IResultsXmlExporter GetResultsExporter()
        {
            return new AresG3XmlExporter();
        }

        public bool SupportsIUPACSchema => true;

        public bool CheckCanRun(IResultsFile testDefinition, bool atRunStart, out string message)
        {
            message = string.Empty;
            return true;
        }

        public bool IsProcedureInstrumentTypeValid(InstrumentType instrumentType)
        {
            return instrumentType == InstrumentType;
        }

        public event EventHandler<StepRunEventArgs> StepRunStarted;

        // The accessors are empty, so handlers are accepted and discarded and this event never
        // fires.
        public event EventHandler<EventArgs> MasterChanged
        {
            add { }
            remove { }
        }

        public void OnStepRunStarted()
        {
            StepRunStarted?.Invoke(this, new StepRunEventArgs());
        }

        // Returns a wrapper only for the master and a numeric user level of 4 or less; otherwise
        // null.
        public IRunnableProc GetRunnableProcedure(IProcedure step)
        {
            if ((int)UserLevel <= 4 && IsMaster)
                return new ARESRunnableProcedureWrapper(step, this);
            return null;
        }

        public void RemoteRunStarted()
        {
        }

        public void RemoteRunEnded()
        {
        }

        #region Navigation
        // Calibration needs an online connection. Without Guardian it is shown; with Guardian it
        // follows the current user's calibrate setting. Unknown keys are hidden.
        public bool ShouldShowContext(string contextKey)
        {
            switch (contextKey)
            {
                case "Experiments":
                case "History":
                case "Geometry":
                case "Script":
                    return true;
                case "Calibration":
                    if (!IsOnline)
                        return false;
                    if (mainApp.Guardian == null)
                        return true;
                    return mainApp.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting);
                default:
                    return false;
            }
        }

        public bool IsPaneOwnerDrawn(string contextKey)
        {
            switch (contextKey)
            {
                case "Calibration":
                case "Geometry":
                case "History":
                    return true;
                default:
                    return false;
            }
        }

        // History is delegated to UIHandler, which fills both out parameters. Unknown keys return
        // null with addedByOwner false.
        public object GetOwnerDrawnPane(object container, string contextKey, out bool addedByOwner, out object toolStrip)
        {
            object pane = null;
            addedByOwner = false;
            toolStrip = null;
            switch (contextKey)
            {
                case "Calibration":
                    pane = CalibrationFilePanel;
                    break;
                case "Geometry":
                    pane = GeometryManager;
                    toolStrip = GeometryManager.ToolStrip;
                    break;
                case "History":
                    pane = UIHandler.GetOwnerDrawnPane(container, contextKey, out addedByOwner, out toolStrip);
                    break;
            }
            return pane;
        }
        #endregion

        public void ProcedureAccessoryChanged(IProcedure procedure)
        {
        }

        /// <summary>
        /// Returns a list of allowed script variables for import
        /// </summary>
        public List<Guid> AllowedVariablesForImport
        {
            get
            {
                // A new list is built on every read, so callers can change it without affecting
                // later reads.
                return new List<Guid>()
                {
                    VariableConstants.Temperature,
                    VariableConstants.TimeSeconds,

                    VariableConstants.AngularFrequency,
                    VariableConstants.Frequency,

                    VariableConstants.ShearRate,
                    VariableConstants.ShearStress,
                    VariableConstants.Viscosity,

                    VariableConstants.Modulus,
                    VariableConstants.Compliance,
                    VariableConstants.Strain, 

                    VariableConstants.GPrime, 
                    VariableConstants.GDoublePrime,
                    VariableConstants.GStar,
                    VariableConstants.EtaPrime,
                    VariableConstants.EtaDoublePrime,   
                    VariableConstants.EtaStar,
                    VariableConstants.Delta,  
                    VariableConstants.TanDelta,
                    VariableConstants.JPrime, 
                    VariableConstants.JDoublePrime,
                    VariableConstants.JStar,

                    VariableConstants.NormalStress,
                    VariableConstants.OscillatoryStrain,
                    VariableConstants.OscillatoryStress,

                    VariableConstants.ExtensionalStrain,
                    VariableConstants.ExtensionalStress,
                    VariableConstants.ExtensionalOscillatoryStress,
                    VariableConstants.ExtensionalOscillatoryStrain,
                    VariableConstants.EPrime, 
                    VariableConstants.EDoublePrime,
                    VariableConstants.EStar,
                    VariableConstants.DPrime, 
                    VariableConstants.DDoublePrime,
                    VariableConstants.DStar,
                    
                    VariableConstants.Torque,
                    VariableConstants.Gap,
                    VariableConstants.RawPhase, 
                    VariableConstants.Displacement,
                    VariableConstants.OscillatoryTorque,
                    VariableConstants.OscillatoryDisplacement,
                    VariableConstants.NormalForce,
                    VariableConstants.ExtensionalOscillatoryForce,
                    
                    VariableConstants.ZoneTimeSeconds,
                    VariableConstants.ExperimentTimeSeconds
                };
            }
        }

        /// <summary>
        /// Create a results file for import data that will be appropriate for the
        /// instrument type when transforming data on import.
        /// </summary>
        /// <returns>A results file</returns>
        public IResultsFile CreateResultsFileForImport()
        {
            // Import files are always created for the G3 range and instrument type, whatever this
            // instance's InstrumentType is.
            return new ResultsFileDataImport(InstrumentRange.ARES_G3,
                InstrumentType.AresG3, 11066);
        }

        /// <summary>
        /// Does a check of the imported variables to determine what procedure type
        /// and ramp type to use for the imported step.  This is in a driver because
        /// different instruments may define a procedure type and ramp type differently.
        /// </summary>
        /// <param name="step">The imported zone</param>
        /// <param name="variables">Variables to check to see what kind of procedure this may be</param>
        public void SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables)
        {
            // The default is Flow with ramp type 1 when none of the oscillation or transient
            // variables are present.
            ProcedureType procType = ProcedureType.Flow;
            int rampType = 1;

            // Oscillation variables are tested first, so a set that holds both GPrime and
            // Compliance is treated as oscillation. Example: GPrime with Frequency gives
            // FrequencySweep; GPrime alone gives TimeSweep.
            if (variables.Contains(VariableConstants.GPrime) ||
                variables.Contains(VariableConstants.EPrime) ||
                variables.Contains(VariableConstants.GDoublePrime) ||
                variables.Contains(VariableConstants.EDoublePrime) ||
                variables.Contains(VariableConstants.TanDelta))
            {
                procType = ProcedureType.Oscillation;
                rampType = (variables.Contains(VariableConstants.Frequency) ||
                            variables.Contains(VariableConstants.AngularFrequency)) ?
                    (int)OscillationRampType.FrequencySweep :
                    (int)OscillationRampType.TimeSweep;
            }
            else if (variables.Contains(VariableConstants.Compliance) ||
                variables.Contains(VariableConstants.RecoverableCompliance) ||
                variables.Contains(VariableConstants.Modulus) ||
                variables.Contains(VariableConstants.ExtensionalCompliance) ||
                variables.Contains(VariableConstants.RecoverableExtensionalCompliance) ||
                variables.Contains(VariableConstants.ExtensionalModulus))
            {
                procType = ProcedureType.Transient;
                // Example: Modulus or ExtensionalModulus present gives ConstantStress, and only
                // Compliance gives ConstantStrain.
                rampType = (variables.Contains(VariableConstants.Modulus) ||
                            variables.Contains(VariableConstants.ExtensionalModulus)) ?
                    (int)TransientRampType.ConstantStress :
                    (int)TransientRampType.ConstantStrain;
            }

            step.ProcedureType = procType;
            step.RampType = rampType;
        }

        /// <summary>
        /// Occurs before a document is saved.
        /// </summary>
        public void BeforeSaveDocument(IAppDoc document)
        {
        }

        /// <summary>
        /// Occurs after a document has been saved.
        /// </summary>
        public void AfterSaveDocument(IAppDoc document)
        {
        }

        public bool UseFormLoader
        {
            get { return true; }
        }

        public object LoadXAMLFormFromName(string fileName)
        {
            return TartUI.LoadXAMLFormFromName(fileName);
        }

        public object LoadXAMLFormFromGeometry(string fileName, ScalarPool pool, IScalarsEditable scalarsEditable, ILimitsPool limitsPool, bool doEnableGeometryForm, DocumentViewType documentViewType)
        {
            return TartUI.LoadXAMLFormFromGeometry(fileName, pool, scalarsEditable, limitsPool, doEnableGeometryForm, documentViewType);
        }

        public object LoadXAMLFormFromProcedure(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            return TartUI.LoadXAMLFormFromProcedure(doc, procedure, limits);
        }

        public object GetEndOfTestControl(IResultsDoc doc, ScalarPool pool, ILimitsPool limits)
        {
            return TartUI.LoadXAMLClickButtonControl(doc, null, limits);
        }

        public void PushLimitsIntoNewForms(List<ILimitsPool> limits, System.Windows.Controls.UserControl view)
        {
            TartUI.PushLimitsIntoNewForms(limits, view);
        }

        public bool LastRunSucceeded => true;

	    private bool AutoResultsDocTested { get; set; }

	    // Handles Geometry, Procedure and Sample only when a results document is active. Each
	    // handled command is marked so other plugins skip it, and error texts from several
	    // commands are joined by line breaks.
	    public string HandleAutomation(AutomationCommand commandToProcess, IAppDoc activeDoc, out bool resetAutomationSuspended)
        {
            // set this if the plugin will handle -automationSuspended otherwise let -automationRestore restore the suspended list.
            resetAutomationSuspended = true;

            string errorMessage = string.Empty;

            // Only handle the command if a ResultsDoc is active, other plugins can handle the command if the active
            // document is not of the correct type.
            IResultsDoc resultsDoc = activeDoc as IResultsDoc;

            if (resultsDoc != null)
            {
                if (commandToProcess.CommandMatch("Geometry"))
                {
                    // The geometry name is trimmed, so a parameter of only spaces counts as empty
                    // and the command stays unhandled.
                    string geometryName = commandToProcess.Parameter.Trim();
                    if (!string.IsNullOrEmpty(geometryName))
                    {
                        string message = SelectGeometry(geometryName);
                        errorMessage = AppendErrorMessage(message, errorMessage);
                        commandToProcess.Handled = true;
                    }
                }
                else if (commandToProcess.CommandMatch("Procedure"))
                {
                    string procedureFileName = commandToProcess.Parameter;
                    if (!string.IsNullOrEmpty(procedureFileName))
                    {
                        // A procedure is loaded only when the main app implements IAppAutomation;
                        // otherwise the command stays unhandled.
                        IAppAutomation appAutomation = mainApp as IAppAutomation;
                        if (appAutomation != null)
                        {
                            string message = appAutomation.LoadProcedureDocument(procedureFileName, resultsDoc);
                            errorMessage = AppendErrorMessage(message, errorMessage);
                            commandToProcess.Handled = true;
                        }
                    }
                }
                else if (commandToProcess.CommandMatch("Sample"))
                {
                    string sampleName = commandToProcess.Parameter;
                    if (!string.IsNullOrEmpty(sampleName))
                    {
                        // The sample name is changed directly on the active document, with no
                        // validation here. ValidateAutomation checks it beforehand.
                        resultsDoc.Sample.Name = sampleName;
                        commandToProcess.Handled = true;
                    }
                }
            }
            return errorMessage;
        }

        // Claims Geometry, Procedure and Sample commands whether or not a results document is
        // active, and returns whether one of them matched. Validation messages come back through
        // errorMessage.
        public bool ValidateAutomation(AutomationCommand commandToValidate, IAppDoc activeDoc, out string errorMessage)
        {
            bool commandHandled = false;
            bool noActiveDoc = false;
            errorMessage = string.Empty;

            // Only handle the command if a ResultsDoc is active, other plugins can handle the command if the active
            // document is not of the correct type (only validate geometry, procedure and sample set now).
            var resultsDoc = activeDoc as IResultsDoc;

            if (commandToValidate.CommandMatch("Geometry"))
            {
                string geometryName = commandToValidate.Parameter.Trim();
                if (!string.IsNullOrEmpty(geometryName))
                {
                    if (resultsDoc != null)
                    {
                        errorMessage = ValidateGeometry(geometryName);
                    }
                }
                else
                {
                    noActiveDoc = true;
                }
                commandHandled = true;
            }
            else if (commandToValidate.CommandMatch("Procedure"))
            {
                string procedureFileName = commandToValidate.Parameter;
                if (!string.IsNullOrEmpty(procedureFileName))
                {
                    if (resultsDoc != null)
                    {
                        IAppAutomation appAutomation = mainApp as IAppAutomation;
                        if (appAutomation != null)
                        {
                            errorMessage = appAutomation.ValidateProcedureFileName(procedureFileName);
                        }
                    }
                    else
                    {
                        noActiveDoc = true;
                    }
                }
                commandHandled = true;
            }
            else if (commandToValidate.CommandMatch("Sample"))
            {
                string sampleName = commandToValidate.Parameter;
                if (!string.IsNullOrEmpty(sampleName))
                {
                    if (resultsDoc != null)
                    {
                        if (!ValidateFileName(sampleName))
                        {
                            errorMessage = string.Format(Resources.CommandLineInvalidSampleName, sampleName);
                        }
                    }
                    else
                    {
                        noActiveDoc = true;
                    }
                }
                commandHandled = true;
            }

            // The no-results-document message is produced only for the first such command in this
            // instance, because AutoResultsDocTested stays set afterwards.
            if (noActiveDoc && !AutoResultsDocTested)
            {
                // only display once, not for each command
                errorMessage = string.Format(Resources.CommandLineActiveDocumentNotResults, commandToValidate.CommandName);
                AutoResultsDocTested = true;
            }
            return commandHandled;
        }

        // Rejects any character that is invalid in either file names or paths; for example,
        // "sample?1" fails on the question mark.
        private static bool ValidateFileName(string fileName)
        {
            string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            return fileName.IndexOfAny(invalidChars.ToCharArray()) < 0;
        }

	    // Example: "" plus "A" gives "A", and "A" plus "B" gives "A\nB". An empty or null message
	    // leaves the text unchanged.
	    private static string AppendErrorMessage(string message, string errorMessages)
        {
            string errorMessagesResult = errorMessages;
            if (!string.IsNullOrEmpty(message))
            {
                if (errorMessagesResult.Length > 0)
                {
                    errorMessagesResult += "\n";
                }
                errorMessagesResult += message;
            }
            return errorMessagesResult;
        }

        // Returns empty text when the geometry is selected, or when there is no manager or no
        // name. It returns a message only for a name that is not found.
        private string SelectGeometry(string geometryName)
        {
            string errorMessage = string.Empty;
            geometryName = geometryName.Trim();
            if (geometryManager != null && !string.IsNullOrEmpty(geometryName))
            {
                IGeometryDoc foundGeometry = geometryManager.FindGeometry(geometryName);
                if (foundGeometry != null)
                {
                    geometryManager.SelectGeometryDoc(foundGeometry, 0);
                }
                else
                {
                    errorMessage = string.Format(Resources.CommandLineGeometryNotFound, geometryName);
                }
            }
            return errorMessage;
        }

        // Same lookup as SelectGeometry, but it only reports a missing geometry and leaves the
        // selection unchanged.
        private string ValidateGeometry(string geometryName)
        {
            string errorMessage = string.Empty;
            geometryName = geometryName.Trim();
            if (geometryManager != null && !string.IsNullOrEmpty(geometryName))
            {
                IGeometryDoc foundGeometry = geometryManager.FindGeometry(geometryName);
                if (foundGeometry == null)
                {
                    errorMessage = string.Format(Resources.CommandLineGeometryNotFound, geometryName);
                }
            }
            return errorMessage;
        }

        /// <summary>
        /// It matches simple step.
        /// </summary>
        /// <param name="rf">The rf.</param>
        public void MatchSimpleStep(IResultsFile rf)
        {
        }

        /// <summary>
        /// Gets a file token helper.
        /// </summary>
        public FileTokenHelper TokenHelper
        {
            // A new helper is returned on each read.
            get
            {
                return new RheologyFileTokenHelper();
            }
        }

        public bool UsesClamps
        {
            get
            {
                return false;
            }
        }

	    /// <summary>
        /// This method deals with the end result file logic for this instrument.  In this case, all of the 
        /// instruments need to be updated at the end of a batch or simple test.  Another approach would be
        /// to break the heirarchy into IRheologyInstrument : and IDmaInstrument etc.
        /// </summary>
        /// <returns>
        ///    Returns true if the file actions succeeded.
        /// </returns>
        public bool PerformEndResultFileTask(object item = null)
	    {
	        // Passes the current online Results, which is null when offline. The item argument is
	        // not used.
	        return ProcedureBatchHelper.PerformEndResultFileTask(Results);
	    }

	    // Only Conditioning, Other and Oscillation steps can get step-specific limits. A null step
	    // or any other type returns null.
	    public ILimitsPool GetProcedureLimits(IProcedure step)
	    {
	        ILimitsPool limitsPool = null;

	        // if the step is null then return TestLimits for the instrument
	        if (step != null)
	        {
	            // The type-specific limit objects are created while a transaction on the step is
	            // open.
	            using (Transaction.On(step))
	            {
	                switch (step.ProcedureType)
	                {
	                    case ProcedureType.Conditioning:
	                        limitsPool = CreateConditioningStepLimits(step);
	                        break;

	                    case ProcedureType.Other:
	                        limitsPool = CreateOtherStepLimits(step);
	                        break;

	                    case ProcedureType.Oscillation:
	                        limitsPool = CreateOscillationStepLimits(step);
	                        break;
	                }
	            }
	        }

	        return limitsPool;
	    }

	    // AutoTrim always gets its limits. Force-control position gets DETA limits only when the
	    // DETA meter scalar is present and equals 1; any other case returns null.
	    private static ILimitsPool CreateConditioningStepLimits(IProcedure step)
	    {
	        switch ((ConditioningCntrlType)step.RampType)
	        {
	            case ConditioningCntrlType.AutoTrim:
	                return new ConditioningAutoTrimLimits(step);
	            case ConditioningCntrlType.ForceCntrlPosn:
	                ScalarBucket bucket = step.ScalarPool.MainBucket;
	                if (bucket.Contains(RheologyScalarIds.ProcedureDETAMeter) && 
                        (int)bucket[RheologyScalarIds.ProcedureDETAMeter].GetInt() == 1)
	                {
	                    return new ConditioningDetaHiokiLimits(step);
	                }
	                break;
	        }
	        return null;
	    }

	    // ArbyWave always gets its limits. The two force-control ramps get DETA limits only when
	    // the DETA meter scalar is present and equals 1.
	    private static ILimitsPool CreateOtherStepLimits(IProcedure step)
	    {
	        switch ((OtherRampType)step.RampType)
	        {
	            case OtherRampType.ArbyWave:
	                return new ConditioningOWChLimits(step);

	            case OtherRampType.ForceCntrlDeltaForce:
	            case OtherRampType.ForceCntrlDeltaPosition:
	                ScalarBucket bucket = step.ScalarPool.MainBucket;
	                if (bucket.Contains(RheologyScalarIds.ProcedureDETAMeter) && 
                        (int)bucket[RheologyScalarIds.ProcedureDETAMeter].GetInt() == 1)
	                {
	                    return new OtherDetaHiokiLimits(step);
	                }

                    break;
	        }
	        
            return null;
	    }

	    // Only the fast frequency ramp and the ArbyWaveRamp get limits; every other oscillation
	    // ramp returns null.
	    private static ILimitsPool CreateOscillationStepLimits(IProcedure step)
	    {
            switch ((OscillationRampType)step.RampType)
            {
                case OscillationRampType.FastFrequencyRamp:
                    return new OscillationFastRampLimits(step);

                case OscillationRampType.ArbyWaveRamp:
                    return new ConditioningOWChLimits(step);
            }

            return null;
        }

        // The geometry folder is per user and per instrument type, resolved through the
        // application preferences.
        public string GetGeometryDirectory()
        {
            return MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.User, 
                InstrumentTypeName, "Geometry");
        }

        // Only the CONTROL_PANEL_SIGNALS / GET_SIGNALS request is handled here, using ordinal
        // comparison, and only for AutoAres; for other instrument types it returns false. Every
        // other request goes to the touchscreen handler.
        public bool HandleRequest(IRequest request)
        {
            if (request != null && string.Equals(request.Facility, "CONTROL_PANEL_SIGNALS", StringComparison.Ordinal) &&
                string.Equals(request.Command, "GET_SIGNALS", StringComparison.Ordinal))
            {
                if (InstrumentType != InstrumentType.AutoAres) //only AutoAres serves the control panel signals through this injected interface
                    return false;

                // InfoEx is created before dispatch, so Populate has a dictionary to fill.
                if (request.InfoEx == null)
                {
                    request.InfoEx = new Dictionary<string, object>();
                }

                if (MainApp.App == null)
                {
                    return false;
                }

                // Population runs through InvokeForUI. If it throws, it is retried with null
                // variable preferences.
                MainApp.App.InvokeForUI(new Action(() =>
                {
                    try
                    {
                        //The UI cannot handle an instrument removal on its own;
                        //this catch keeps the instrument behaving as close to Tart as it can to protect against app failure on invalid execution of statements
                        ControlPanelSignalsRequestCenter.Populate(request, this, RealTimeScalarSignals.VariablePreferences);
                    }
                    catch
                    {
                        ControlPanelSignalsRequestCenter.Populate(request, this, null);
                    }
                }));

                return true;
            }
            else
                return touchscreenRequests.HandleRequest(request);
        }

        // Casts the stored handler back to TouchScreenRequests to reach a prompt method that
        // IRequestHandler does not expose.
        public DialogResult ShowTouchScreenPrompt(string title, string message, string existingText, string sampleName, string opt, string project, string notes, MessageBoxButtons buttons, int state, MessageBoxIcon mode, AlertType alertType, InputMode inputType)
        {
            //Need for special calling case of direct commands from the touchscreen interface
            return (touchscreenRequests as TouchScreenRequests).ShowTouchScreenPrompt(
                title, message, existingText, sampleName, opt, project, notes, buttons, state, mode, alertType, inputType);
        }
        #region Online Key Persistence
        // The online key operations forward unchanged to the OnlineKeysProvider created in the
        // constructor.
        public List<TAKey> GetOnlineKeys()
        {
            return _onlineKeysProvider.GetOnlineKeys();
        }

        public void StoreKeysOnline(List<TAKey> keys)
        {
            _onlineKeysProvider.StoreKeysOnline(keys);
        }

        public void DeleteAllKeysOnline()
        {
            _onlineKeysProvider.DeleteAllKeysOnline();
        }

        public void DeleteKeyOnline(TAKey keyToDelete)
        {
            _onlineKeysProvider.DeleteKeyOnline(keyToDelete);
        }

        public bool CheckOptionsAllowedToStoreOnline(long options)
        {
            return _onlineKeysProvider.CheckOptionsAllowedToStoreOnline(options);
        }
        #endregion
    }
}
