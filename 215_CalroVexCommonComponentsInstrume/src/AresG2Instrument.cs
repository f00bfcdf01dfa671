using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Security.Principal;
using System.Text;
using System.Windows.Forms;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AppCommonContainerUI;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.CmdProxy;
using CalroVex.CommonComponents.InstrumentAresG2.DMACommand;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.InstrumentAresG2.Realtime;
using CalroVex.CommonComponents.InstrumentAresG2.XmlExport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;
using CalroVex.CommonComponents.Variables;
using CalroVex.General;
using CalroVex.ISLCode;
using CalroVex.ISLCode.BaseOp;
using CalroVex.ISLCode.BinOp;
using CalroVex.ISLCode.CompOp;
using CalroVex.ISLCode.ISLRecords;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using EventLog=System.Diagnostics.EventLog;
using ResultsFile=CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using NotifyRecord = CalroVex.XmlRpc.Notify.NotifyRecord;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using Toc09Def = CalroVex.AresLink.Toc09Def;

namespace CalroVex.CommonComponents.InstrumentAresG2
    {
    ///  <summary>
    /// Represents an ARES-G2 Instrument
    ///  </summary>
    ///   <seealso cref="CalroVex.CommonComponents.InstrumentAresG2.TartInstrumentBase" />
    ///   <seealso cref="CalroVex.Utils.INavigationProvider" />
    ///   <seealso cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IRealTimeProviderExtended" />
    ///   <seealso cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentRunExtended" />
    ///   <seealso cref="CalroVex.CommonComponents.InstrumentAresG2.ITartInstrument" />
    ///   <seealso cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IXAMLFormLoader" />
    ///   <seealso cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentDataImportSupport" />
    ///   <seealso cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentAutomation" />
    ///   <seealso cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IFileTokens" />
    ///   <seealso cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentClamps" />
    ///   <seealso cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentWpfFormScalarExtracter" />
    ///   <seealso cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.ISupportEndOfResultFileAction" />
    public class AresG2Instrument : TartInstrumentBase, ITartInstrument, IInstrument, IInstrumentSettings, IInstrumentNotifications, IImageProvider,
        IRheologyInstrumentActivity, IInstrumentActivity, ISimpleStepInstrument, IHasProcedureFactory, IInstrControlProxy, IInstrumentLocation,
        IInstrumentPointData, ITartInstrNotify, IToolWindowProvider, ICmdConsumer, IInstrumentDataSupport, IInstrumentScalars, IInstrumentGeometry,
        IInstrumentProcedure, IRealTimeProviderExtended, IRealTimeProvider, IInstrumentGap, IInstrumentInitialization, IQueryNotifications,
        ICalibrationProvider, IInstrumentDocumentSupport, IInstrumentXmlExport, IInstrumentRunExtended, INavigationProvider,
        IInstrumentDataImportSupport, IXAMLFormLoader, IInstrumentAutomation, IFileTokens, IInstrumentClamps, IInstrumentWpfFormScalarExtracter, ISupportEndOfResultFileAction
        {
        private readonly AresG2ProcedureFactory procFactory;
        private readonly ITartLimits testLimits;
        private readonly AresG2ProcedureScalarHandler procedureScalarHandler;

        /// <summary>
        /// A pointer to the procedure that is currently running. A procedure must be loaded to run any
        /// ARES-G2 test.
        /// </summary>
        private Procedure runProcedure;

        /// <summary>
        /// A pointer to the geometry that is currently selected for use. A geometry must be installed to run
        /// any ARES-G2 test.
        /// </summary>
        private IGeometry runGeometry;

        /// <summary>
        /// A pointer to the sample that is currently loaded for use. A sample must be loaded to run any
        /// ARES-G2 test.
        /// </summary>
        private Sample runSample;

        /// <summary>
        /// The StageControl object that handles the instrument motors.
        /// </summary>
        private readonly IStageControl stageControl;

        /// <summary>
        /// The transducerControl object that handles the ARES G2 transducer and transducer control.
        /// </summary>
        private readonly ITransducerControl transducerControl;

        /// <summary>
        /// The tempControl object that handles the temperature control of the Ares G2.
        /// </summary>
        private readonly ITempControl tempControl;

        /// <summary>
        /// The motorControl object that handles the motor controls in the Ares G2.
        /// </summary>
        private readonly IMotorControl motorControl;

        /// <summary>
        /// The realtimeParam object that handles the real time data sent back from the Ares G2.
        /// </summary>
        private readonly IRealTimeParameters realtimeParam;

        /// <summary>
        /// The DMAControl object that handles DMA Commands
        /// </summary>
        private readonly IDMAControl dmaControl;

        /// <summary>
        /// The aresTartScalars object that handles the scalars associated with the TART structure.
        /// </summary>
        private readonly AresTartScalars aresTartScalars;

        /// <summary>
        /// The JAM VMB Vector.
        /// </summary>
        private readonly IJamVector aresJamVectors;

        /// <summary>
        /// A pointer to the control scalars for the ARES G2.
        /// </summary>
        private readonly ScalarPool controlScalars;

        /// <summary>
        /// A pointer to the calibration scalars for the ARES G2.
        /// </summary>
        private readonly AresCalScalars calScalars;

        /// <summary>
        /// A pointer to the offline sample scalars for the ARES G2.
        /// </summary>
        private readonly SampleScalars sampleScalars;

        /// <summary>
        /// A pointer to the gap scalars for the ARES G2.
        /// </summary>
        private readonly GapScalars gapScalars;

        /// <summary>
        /// The native variable layer is what is shown to the user when the instrument is in the native
        /// mode.
        /// </summary>
        private IVariablePreferences nativeVariables;

        private GeometryManager geometryManager;

        private readonly AresG2PointDataDefs pointDefs;

        private readonly VarListFactory varListFactory;

        /// <summary>
        /// The realTimeTemperature object that helps handle the real time temperatures for download.
        /// </summary>
        private readonly RealTimeTemperatureDisplay realTimeTemperature;

        private AresRealTimeScalarSignals ScalarHelper { get; set; }
        private TartDBProxy dbProxy;
        private IInstrRunProxy runProxy;
        private IRheoCalibrationProxy _calibrationProxy;

        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="ipAddress">IP forAREsG2 instrument</param>
        public AresG2Instrument(string ipAddress, IPreferences prefs) : this(ipAddress, prefs, TartInstrType.AresG2)
            {
            }

        private int idleTickCnt;
        private const int tartTimeoutCnt = 20;

        private readonly bool autoSaveOn = true;

        private IGeometryFactory geometryFac;
        private readonly string[] prefStr = { "AresG2Instrument", "UpdateVMB", "DataCalcOn", "AutoSaveOff", "SimpleStep" };
        private const int InvalidGeometryNegativeGapLength = 7946;
        private bool bFlushEvents = true;
        private bool inTimeOut = false;
        /// <summary>
        /// Opcode operands sent with OpLbGoto2 before a run; only the order of the four values is
        /// visible here and the numbers are used as given.
        /// </summary>
        private readonly UVar[] zapOpVars = new UVar[] {
            new UVar((uint) 1), new UVar((uint) Toc09Def.TocDef.OP_TBL_1),
            new UVar((uint) 1), new UVar((uint) 0x4E20)
            };

        /// <summary>
        /// Operands for the REG_TBL transfer sent with OpLbGoto2 once OP_TBL_1 has finished; the
        /// last value is a size, per its own comment.
        /// </summary>
        private readonly UVar[] zapRegVars = new UVar[] {
            new UVar((uint) 1), new UVar((uint) Toc09Def.TocDef.REG_TBL),
            new UVar((uint) 0), new UVar((uint) 4000) // size
            };

        private const int AresG2InstrErrorBase = 20000;
        private readonly ScalarPool experimentStatusScalars = new ScalarPool();
        private bool doneFlag;

        ///<summary>
        /// Constructor
        ///</summary>
        public AresG2Instrument(string ipAddress, IPreferences prefs, TartInstrType tartType) : base(ipAddress, prefs, tartType)
            {
            // Definitions must be loaded before any scalar definition is looked up below.
            TartInstrDefinitions.Instance.EnsureLoaded();

            // Set so the Live DataViewer is default in pro for Ares G2, while it is a user choice in lite
            ScalarDefinition sd = ScalarManager2.Instance.GetScalarDefinition(TartScalarIds.ProcedureNormalXducerMode);

            if (sd != null)
                {
                // on pro level set to custom so that "Live DataViewer" shows up as the default for new runs
                sd.DefaultValue = (tartType == TartInstrType.RSAG2 || tartType == TartInstrType.RSAG2Offline ) ? "true" : "false";
                }

            Location = "TODO Need to set";

            this.prefs = prefs;
            // A stored setting of 0 turns the feature off; any other value, including the default
            // 1, turns it on.
            var updateVmb = ((int) prefs.GetUserSetting(prefStr[0], prefStr[1], 1) == 0) ? false : true;
            var dataCalc = ((int) prefs.GetUserSetting(prefStr[0], prefStr[2], 1) == 0) ? false : true;
            // AutoSaveOff is inverted: a stored 1 disables auto save, and any other value,
            // including the default 0, keeps it on.
            autoSaveOn = ((int) prefs.GetUserSetting(prefStr[0], prefStr[3], 0) == 1) ? false : true;
            if (this.InstrumentType == InstrumentType.DMA)
                {
                // Only Simple instruments read the stored mode, default on; all others are always
                // off.
                IsSimpleStep = ((int) prefs.GetUserSetting(prefStr[0], prefStr[4], 1) == 1) ? true : false;
                }
            else
                {
                IsSimpleStep = false;
                }

            procFactory = new AresG2ProcedureFactory(this, prefs, updateVmb);
            procedureScalarHandler = new AresG2ProcedureScalarHandler(this, (IVariablesApp)MainApp.App);

            // There are only two cases that an instrument cannot be created with a
            // serial and part number, they are if the instrument is offline or
            // the instrument is the server.
            SerialNumber = "Offline";
            Name = InstrumentType.ToString();

            if (!SuperTart.IsServer)
                {
                // The handler is attached before the direct call, so state changes that arrive
                // later are also applied to RunState.
                SuperTart.TartDic[Toc09Def.TocDef.SEQ_1_STAT].OnValueChanged +=
                    new TartValue.ValueChanged(onSeq1StatChng);
                RunState = RunState.Unknown;
                // Called once by hand to set the first RunState from the value already in the
                // dictionary.
                onSeq1StatChng(null, TocDef.SEQ_1_STAT);

                SuperTart.TartDic.Add(TocDef.InInScriptEOT, true);
                SuperTart.TartDic[TocDef.InInScriptEOT].OnValueChanged += AresG2Instrument_OnValueChanged;
                SuperTart.TartDic.Add(TocDef.InInAutoZero, true);
                SuperTart.TartDic[TocDef.InInAutoZero].OnValueChanged += AresG2Instrument_OnValueChanged;
                SuperTart.SubscribeEvents(true);
                }
            else
                {
                RunState = RunState.Offline;
                }
            setVariables();

            controlScalars = new ScalarPool();

            pointDefs = new AresG2PointDataDefs();

            //The order that these are created is important.
            //For scalar updating an associated scalar may need to
            //be updated, if they are in the same bucket and the 
            //associated scalar update has not been called then that
            //scalar will not be updated.
            if (!SuperTart.IsServer)
                {
                aresTartScalars = new AresTartScalars(this);
                stageControl = new AresG2StageCntrl(this);
                transducerControl = new AresG2TransducerControl(this);
                tempControl = new AresG2TemperatureControl(this);
                motorControl = new AresG2MotorControl(this);
                calScalars = new AresCalScalars(this);
                aresJamVectors = new JamScalarList(this);
                if (tartType == TartInstrType.NGDMA)
                    {
                    realtimeParam = new DMARealTimeParameters(this);
                    dmaControl = new DMAMainControl(this, aresJamVectors);
                    }
                else
                    {
                    realtimeParam = new AresG2RealTimeParameters(this, MainApp.App);
                    }

                realTimeTemperature = new RealTimeTemperatureDisplay(realtimeParam.Scalars, TartScalarIds.TempCntrlSampleTempG);
                // Online scalars are loaded only after every controller that owns them exists, so
                // the imported values land in registered scalars.
                loadScalars(ScalarFile);
                }

            sampleScalars = new SampleScalars(this);
            gapScalars = new GapScalars(this);
            // Offline scalars are loaded after SampleScalars and GapScalars exist, and this
            // happens on the server as well.
            loadScalars(ScalarFileOffline);

            if (this.InstrumentType == InstrumentType.DMA)
                {
                testLimits = new DMALimits(this);
                }
            else
                {
                testLimits = new AresG2Limits(this);    
                }

            varListFactory = new VarListFactory(this);
            

            if (!SuperTart.IsServer)
                {
                resultsFactory = new RealTimeResultFactoryAresG2(this, MainApp.App, (INotifyable2)MainApp.App);
                resultsFactory.NewOnlineResults += resultsFactory_NewOnlineResults;
                resultsFactory.PointDataSink = this;
                resultsFactory.DataCalcEnabled = dataCalc;
                procFactory.Linker.SuperTart = SuperTart;
                
                VariablesManager.Instance.Events.OnChanged += Variables_Changed;
                }
            dbProxy = new TartDBProxy(SuperTart);
            runProxy = new AresRunProxy(this);
            _calibrationProxy = new AresCalibrationProxy(this);
            UIHandler = new AppInstrumentUI();
            }

        public void SetSimpleStepMode(bool bSimpleStep)
            {
            IsSimpleStep = bSimpleStep;
            // The mode is kept in user settings, so later starts read it back as the default for
            // Simple instruments.
            prefs.SetUserSetting(prefStr[0], prefStr[4], IsSimpleStep ? 1 : 0);
            }

        void Variables_Changed(object sender, MultipleEventArgs e)
            {
            UpdateVariableListSet();
            }

        public void UpdateVariableListSet()
            {
            if (varListFactory != null)
                {
                varListFactory.UpdateVarListSet(true);
                }
            }

        /// <summary>
        /// Posts any deferred notifications once the application has full initialized.
        /// </summary>
        public void PostDeferredNotifications()
            {
            foreach (string err in procFactory.Linker.ErrorStrings)
                {
                Notify(NotificationLevel.Warning, TartInstrError.ScriptCompile, err);
                }

            // The TimeBase must be synced right after the SuperTart connection is established.
            if (IsMaster && IsOnline)
                {
                SuperTart.SynchTime();

                // For DMA we want to use the user level to determine etch rate visibility
                // for Ares we don't care since Live DataViewer
                if(UserLevel == UserLevels.Manufacturing || UserLevel == UserLevels.Factory)
                    SuperTart.SetObject(Toc09Def.TocDef.CAL_MASTER_MODE, 131);
                else
                    SuperTart.SetObject(Toc09Def.TocDef.CAL_MASTER_MODE, 0);
                SuperTart.PushObjectToServer(Toc09Def.TocDef.CAL_MASTER_MODE);

                 }

                if (IsOnline)
                    {
                if (resultsFactory != null)
                    {
                    resultsFactory.EnableDataHandler();
                    }
                SuperTart.PullObjectFromServer(Toc09Def.TocDef.SEQ_1_STAT);
                SuperTart.PullObjectFromServer(Toc09Def.TocDef.InInScriptEOT);
                SuperTart.PullObjectFromServer(Toc09Def.TocDef.InInAutoZero);
                SuperTart.PullObjectFromServer(Toc09Def.TocDef.GEOM_INDEX);
                SuperTart.PullObjectFromServer(Toc09Def.TocDef.KNOWN_STATE);
                SuperTart.TartDic.Add(Toc09Def.TocDef.INST_TYPE);

                // The mismatch check needs INST_TYPE, which must already be pulled from the
                // server.
                checkInstrumentMismatch();

                aresTartScalars.PostVersionNotification();
                
                if(dmaControl != null && this.InstrumentType == InstrumentType.DMA)
                    {
                    dmaControl.HandleStartUp();
                    ((DMALimits)Limits).UpdateTemperatureRange();
                    }
                
                Location = aresTartScalars.Location;
                }
            
            if(this.Results != null)
                {
                if(this.Results.Options != null)
                    {
                    // Options are filled in only when their main bucket is still empty, so
                    // existing options are not replaced.
                    int count = this.Results.Options.ScalarPool.MainBucket.Count;
                    if(count == 0)
                        {
                        SetOptions(this.Results.Options);
                        }
                    }
                }

            InitFlag = true;
            } // end PostDeferredNotifications()

        private void checkInstrumentMismatch()
            {
            int type = SuperTart.TartDic.GetTV(Toc09Def.TocDef.INST_TYPE).GetInt();
            // Any type code outside 0..3 is treated as 0 (no check), which also keeps the
            // types[type] lookup below within the array.
            if (type < 0 || type > 3)
                type = 0;
            bool bExit = false;

            if (type == 1 && !(InstrumentType == InstrumentType.AresG2))
                {
                bExit = true;
                }
            else if (type == 2 && !(InstrumentType == InstrumentType.RSAG2))
                {
                bExit = true;
                }
            else if (type == 3 && !(InstrumentType == InstrumentType.DMA))
                bExit = true;

            if (bExit)
                {
                string[] types =
                    {
                    "None", "AresG2", "RSAG2", "DMA850"
                    };

                string strTemp = String.Format(Properties.Resources.AresG2Instrument_checkInstrumentMismatch_Exiting__Instrument_Mismatch__Expected___0__Connected___1_, 
                    InstrumentTypeName, types[type]);
                // pop a message and get out of the app
                MainAppNotify.NotifyDialog(NotificationLevel.Error, 1111, strTemp, null);
                // Closing the main form ends the application, because the connected instrument
                // does not match the type this instance was built for.
                MainApp.App.MainForm.Close();
                }
            }

        private void setVariables()
            {
            nativeVariables = VariablesManager.Instance.CreateDefaultPreferences();

            nativeVariables["Force"] = "grams";
            nativeVariables["Torque"] = "gram";
            } // end setVariables

        // The event handler for the Apps Idle event.
        /// <summary>
        /// Performs actions that are needed while the app is idle. The TART Light controller has the need
        /// for some actions that should be done while application is idle, due to locking of datatables
        /// when a data transaction is in process.
        /// </summary>
        ///
        /// <param name="sender">(Optional) - The object sender is the TartInstr</param>
        /// <param name="e">    (Optional) - Event Info</param>
        public void Application_Idle(Object sender, EventArgs e)
            {
            
            // The idle handler does nothing until OnInitializationComplete has set doneFlag.
            if (!InitializationComplete)
                {
                return; // do not do the following until initialization is complete
                }
            // This method is called when the APP goes idle, the most useful
            // application is polling the TART instrument for its status.
            // All handling in this method must be done in a non-blocking manner
            // because this is the same thread as the GUI message loop and any blocking
            // command will put the GUI into a hung state.

            if (IsOnline)
                {
                TartUI.QueryUpdate(); // update pending uploads process 
                
                ///////////////////////////////////////////////////////////////
                // Realtime Updating
                ///////////////////////////////////////////////////////////////
                realtimeParam.Refresh();
                testLimits.Refresh();
                handleInstrEvent();
                aresTartScalars.HandleUISemaphore();
                }

            uint logStat = SuperTart.LogStat;

            // Ares-G-2 looks at LogStatus to determine whether the instrument is offline
            if (logStat != 7)
                RunState = RunState.Offline;
            else
                {
                // Terminating is left only after the results file goes offline and the FTP state
                // has moved from Idle through to Done on later ticks.
                if (RunState == RunState.Terminating)
                    {
                    // FTP completion status tracking
                    if (resultsFactory.ResultsFileOnline.IsOnline == false)
                        {
                        if (calScalars.EOTFtpState == AresCalScalars.FTPState.Idle)
                            {
                            // FTP has not been set to writing data up to this point, UpdateFTPScalars will set it to writing data
                            calScalars.UpdateFTPScalars((ResultsFile)resultsFactory.Results, false);
                            //calScalars.EOTFtpState is Transferring for high speed with small file sizes when a file transfer is successful or encounters a minor error
                            }
                        else if(calScalars.EOTFtpState == AresCalScalars.FTPState.Done)
                            {
                            //indicates that FTP is done transferring data at the end of a run
                            //reset the FTP state and call UpdateFTPScalars to update FTPFileStatus if still writing data at this point
                            calScalars.EOTFtpState = AresCalScalars.FTPState.Idle;
                            if (DataLog != null)
                                DataLog.LogOn = false;
                            CaptureEnabled = false;
                            // Send geometry to restore original position after run with mismatched pretension is finished
                            ConnectGeometryToInstrument();
                            RunState = RunState.Inactive;
                            InstrControlNotify.NotifyEnd(RunState, null);
                            }
                        }
                    else // For poor quality connections 
                        {
                        // TickleEndState returning true means the end of the run was given up on,
                        // so the file is forced offline and the cached copy is treated as
                        // incomplete.
                        if (resultsFactory.ResultsFileOnline.TickleEndState())
                            {
                            // We did a hard offline so the cached file is not entirely valid
                            resultsFactory.ResultsFileOnline.SetOffline();
                            calScalars.UpdateFTPScalars((ResultsFile)resultsFactory.Results, false);
                            Notify(NotificationLevel.Status, TartInstrError.ForceOffline);
                            }
                        }
                    }
                else if (RunState == RunState.Error && resultsFactory.ResultsFileOnline != null && resultsFactory.ResultsFileOnline.IsOnline)
                    {
                    resultsFactory.ResultsFileOnline.SetOffline();
                    calScalars.UpdateFTPScalars((ResultsFile)resultsFactory.Results, false);
                    Notify(NotificationLevel.Status, TartInstrError.ForceOffline);
                    }
                }
            } // end Application_Idle

        /// <summary>
        /// Handles the instrument events.
        /// </summary>
        /// 
        /// <returns>True for Events pending.</returns>
        private bool handleInstrEvent()
            {
            int unitsIn = SuperTart.TimeOutCnt; 

            // Give the instrument six to Idling_XD chances to report back before the timeout is set
            if (idleTickCnt > 5) // Reset to five, after five tries to see what the problem is: apply a Timeout protocol
                {
                // if no event within TartTimeoutCnt seconds, must be failure
                if (unitsIn > tartTimeoutCnt && RunState != RunState.Offline &&
                    RunState != RunState.TimeOut && !inTimeOut)
                    {
                    // set InTimeOut to put this gui into "protection mode"
                    inTimeOut = true;
                    aresTartScalars.FlushIseStateVectors();
                    Notify(NotificationLevel.Error, TartInstrError.TimeOutSet);
                    RunState = RunState.TimeOut;
                    }
                else if (RunState == RunState.TimeOut && unitsIn < tartTimeoutCnt)
                    {
                    Notify(NotificationLevel.Status, TartInstrError.TimeOutClear);
                    RunState = RunState.Inactive;
                    // Pulls SEQ_1_STAT again so that RunState is rebuilt from the instrument
                    // instead of staying Inactive.
                    SuperTart.PullObjectFromServer(Toc09Def.TocDef.SEQ_1_STAT);

                    // clear flags that were set when this out of comm should come from server
                    inTimeOut = false;
                    }
                }
            else
                idleTickCnt++;

            String sMsg;
            EvtCat eCat;
            EvtSeverity eSev;
            DateTime dtGMT;
            Int32 lEventID;
            Boolean bExternal;

            // flush all events on first one so we do not get notifications of old events
            if (bFlushEvents)
                {
                bFlushEvents = false;
                SuperTart.GoToLastEvent(); // DoNotClearLog
                return(false);
                }

            int n = 0;
            // Reads at most 41 events per idle tick, so a large backlog cannot stall the GUI
            // thread; any remaining events are read on later ticks.
            while (SuperTart.GetNextEvent(3, out lEventID, out sMsg, out eSev, out eCat, out dtGMT, out bExternal) > 1 && n++ < 40)
                {
                if (eCat == EvtCat.SCRIPT)
                    {
                    sMsg = ScriptEventHelper.ParseScriptEvent(sMsg);
                    }
                Notify(lEventID, eSev, sMsg, bExternal);
                if (eCat == EvtCat.SCRIPT && resultsFactory != null)
                    resultsFactory.HandleScriptEvent(lEventID, eSev, sMsg);
                }

            return (false);
            }

        /// <summary>
        /// Event handler. Called by SeqStateChng for TocDef.SEQ_1_STAT events.
        /// </summary>
        ///
        /// <param name="tw">    (Optional) - The TartWrap.</param>
        /// <param name="tdChng">(Optional) - The TocDef changed.</param>
        private void onSeq1StatChng(ITartWrap tw, TocDef tdChng)
            {
            int status = SuperTart.TartDic.GetTV(Toc09Def.TocDef.SEQ_1_STAT).GetInt();
            // Bit 0x0040 is checked on its own, before the state chain below, so its handling runs
            // together with whichever state bit is also set.
            if ((status & 0x0040) == 0x0040)
                {
                //this is called when instrument went thru power cycle.
                //server code catches the abort and sets etch rate SEQ_1_MODE back to 0
                //needs to restart bearing gas because DMA is no longer levitating
                //the instrument goes back to idle state
                //don't resubmit etch rate if the last DMA task is to stop allowing ITS to maintain control of the axial centering
                //notify user that bearing gas needs to be restarted after power cycle
                if (this.InstrumentType == InstrumentType.DMA && dmaControl != null)
                    dmaControl.PokeDMAStatus(DMAStatus.Idle);
                //aborted off line because instrument was power cycled
                if (resultsFactory != null && resultsFactory.Results != null)
                    {    // Force a results file release
                    calScalars.UpdateFTPScalars((ResultsFile)resultsFactory.Results, false);
                    Notify(NotificationLevel.Status, TartInstrError.ForceOffline);
                    }
                }

            // The order of checks sets priority: 0x0002 beats 0x0010, then 0x0004, then 0x0001.
            // For example, status 0x0012 gives Error, not Inactive.
            if ((status & 0x0002) == 0x0002)
            {
                RunState = RunState.Error;
                //set the run state to unknown state, wait for call to notify user after the modalform to launch bearing gas config file has been closed long enough
                if(this.InstrumentType == InstrumentType.DMA && dmaControl != null)
                    dmaControl.PokeDMAStatus(DMAStatus.Idle);
            }
            else if ((status & 0x0010) == 0x0010)
                {
                if (resultsFactory != null && resultsFactory.ResultsFileOnline != null)
                    {
                    // If the results file is still online at end of run, the state becomes
                    // Terminating, and Application_Idle finishes the FTP hand-off before the state
                    // goes Inactive.
                    if (resultsFactory.ResultsFileOnline.IsOnline)
                        RunState = RunState.Terminating;
                    else
                        RunState = RunState.Inactive;
                    }
                else
                    RunState = RunState.Inactive;

                if (aresTartScalars != null)
                    {
                    aresTartScalars.FlushIseStateVectors();
                    }

                //enable the motor again in the next run
                if (motorControl != null)
                    motorControl.ManualFlag = false;
                }
            else if ((status & 0x0004) == 0x0004)
                RunState = RunState.Paused;
            else if ((status & 0x0001) == 0x0001)
                {
                RunState = (InstrScriptState.ScriptModifier == ScriptStateModifier.InScriptWait)
                               ? RunState.Paused
                               : RunState.Busy;
                }

            else if (status == 0x0000)
                RunState = RunState.Inactive;
            else
                RunState = RunState.Unknown;

            if (RunState == RunState.Error)
                {
                // ErrorFilling show after X seconds, so it is after the BearingGas Form
                MainAppNotify.NotifyDialog(NotificationLevel.Error, 29003, Properties.Resources.RunStateError);
                }
            else if (RunState == RunState.Unknown)
                {
                MainAppNotify.NotifyNoDialogDebug(Properties.Resources.RunStateUnknown);
                }
            }

        #region Interface Methods
        public IStageControl StageControl
            {
            get { return stageControl; }
            }

        public ITransducerControl TransducerControl
            {
            get { return transducerControl; }
            }

        public ITempControl TempControl
            {
            get { return tempControl; }
            }

        public IMotorControl MotorControl
            {
            get { return motorControl; }
            }


        ///<summary>
        /// RealTimeParameters
        ///</summary>
        public IRealTimeParameters RealTimeParameters
            {
            get { return realtimeParam; }
            }

        public IInstrControlBase GeneralScalars
            {
            get { return aresTartScalars; }
            }

        /// <summary>
        /// Gets the JAM vector.
        /// </summary>
        public IJamVector JamVector
            {
            get { return aresJamVectors; }
            }

        public IInstrControlBase CalScalars
            {
            get { return calScalars; }
            }

        public ISampleScalars SampleScalars
            {
            get { return sampleScalars; }
            }

        public IDMAControl DMAControl
            {
            get { return dmaControl; }
            }

        public IGapScalars GapScalars
            {
            get { return gapScalars; }
            }

        public IVariablePreferences NativeVariables
            {
            get { return nativeVariables; }
            }

        public IRTDataLogSet DataLog
            {
            get
                {
                var scalarRt = realtimeParam as AresG2RealTimeParameters;
                return scalarRt != null ? scalarRt.DataLog : null;
                }
            }

        public bool CanUserCalibrate
            {
            get { return MainApp.App.UserLevel != UserLevels.Operator; }
            }

        public bool CanServiceCalibrate
            {
            get { return MainApp.App.UserLevel <= UserLevels.Service; }
            }

        public IInstrRunProxy command_proxy
            {
            get { return runProxy; }
            }
                
        public IInstrControlLimits limits_proxy
            {
            get
                {
                return command_proxy.limits_proxy;
                }
            }

        public IInstrStatusProxy status_proxy
            {
            get
                {
                return dbProxy;
                }
            }

        public ICalibrationProxyBase calibration_proxy
            {
            get
                {
                    return _calibrationProxy;
                }
            }


        /// <summary>
        /// Gets the Results of a Test being run.
        /// </summary>
        public ResultsFile Results
            {
            get
                {
                if (!IsOnline)
                    return null;
                // Null while offline or before an online results file exists.
                if (resultsFactory.ResultsFileOnline == null)
                    return null;
                return (ResultsFile)resultsFactory.ResultsFileOnline.Results;
                }
            }

        private void resultsFactory_NewOnlineResults(object sender, NewOnlineResultsEventArgs e)
            {
            if (NewResults != null)
                {
                ResultsDocDefaultViewType viewType = e.SupressDisplay ? ResultsDocDefaultViewType.Recalc : ResultsDocDefaultViewType.Experiments;
                MainAppNotify.NotifyNoDialogDebug ("AresG2Instrument.resultsFactory_NewOnlineResults()");
                NewResults(this, new NewResultsEventArgs(e.OnlineResults.Results, viewType, false, false, e.SupressDisplay,false));
                }
            }

        public event EventHandler<NewResultsEventArgs> NewResults;

        public object GetUIRequest()
            {
            object ret = null;
            if (TartUI != null)
                ret = TartUI.GetUIRequest();
            return ret;
            }

        public override void CloseConnection()
            {
            MainApp.App.IdleScheduler.RemoveClientForIdleProcessing(Application_Idle);
            // Leaving a manual DMA session takes the place of stopping a guarded busy run.
            if (dmaControl != null && dmaControl.ManualFlag)
                dmaControl.DMAManual.HandleDMAExit();
            else
                {
                if (MainApp.App.Guardian.Active && RunState == RunState.Busy)
                    {
                    // supress updating preferences
                    StopTest(false);
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Status, 29290, Properties.Resources.Guardian_StopTestOnExit);
                    }
                }

            // save the tart.scl file
            SuperTart.TartDic.UserPath = Path.Combine(Prefs.UserPath, InstrumentTypeName);
            base.CloseConnection();

            // Scalars are saved after the base close; online sets are written only while still
            // online, and offline sets always.
            saveScalars();
            }


        private void saveScalars()
            {
            
            if (IsOnline)
                {
                ScalarPool pool = new ScalarPool();

                List<Guid> list = new List<Guid>();
                list.AddRange(aresTartScalars.SaveScalarSet);
                list.AddRange(tempControl.SaveScalarSet);
                list.AddRange(stageControl.SaveScalarSet);
                list.AddRange(transducerControl.SaveScalarSet);
                list.AddRange(motorControl.SaveScalarSet);
                list.AddRange(calScalars.SaveScalarSet);
                // DMA control scalars exist only for NGDMA, where dmaControl is created.
                if(InstrType == TartInstrType.NGDMA)
                    list.AddRange(dmaControl.SaveScalarSet);

                ControlScalars.CreateSubset(list, pool.MainBucket);
                pool.WriteToFile(ScalarFile);
                }
            // the offline scalars are supposed to be written every time a file is saved
            saveOfflineScalars();
            }

        private void saveOfflineScalars()
            {
            ScalarPool offlinepool = new ScalarPool();
            List<Guid> offlineList = new List<Guid>();
            
            offlineList.AddRange(sampleScalars.SaveScalarSet);
            offlineList.AddRange(gapScalars.SaveScalarSet);
            
            ControlScalars.CreateSubset(offlineList, offlinepool.MainBucket);
            offlinepool.WriteToFile(ScalarFileOffline);
            }

        private void loadScalars(string scalarFile)
            {
            ScalarPool pool = new ScalarPool();
            // A missing file leaves the defaults in place, and a file that cannot be read gives
            // only a status notification.
            if (File.Exists(scalarFile))
                {
                try
                    {
                    pool.ReadFromFile(scalarFile);
                    controlScalars.ImportSubset(pool.MainBucket);
                    }
                catch(Exception)
                    {
                    Notify(NotificationLevel.Status, TartInstrError.ScalarFileLoad);
                    }
                }
            }

        public IAppViewFactory AppViewFactory
            {
            get { return TartUI.AppViewFactory; }
            }

        public IPreferences Prefs
            {
            get { return prefs; }
            }

        public bool CanCreateExperiments
            {
            get { return true; }
            }

        public ResultsFile CreateExperiment()
            {
            ResultsFile results = new ResultsFileAresG2();

            results.CreateDefaultObjects(this);
            return results;
            }

        public bool SingleInstanceOnly
            {
            get { return false; }
            }

        public IProcedureFactory ProcedureFactory
            {
            get { return procFactory; }
            }

        /// <summary>
        /// Procedure geometry changed.
        /// </summary>
        /// <param name="procedure"> The modified procedure.</param>
        public void ProcedureGeometryChanged(IProcedure procedure)
            {
            procedureScalarHandler.ProcedureGeometryChanged(procedure);
            }

        public void ProcedureCreated(IProcedure procedure)
            {
            procedureScalarHandler.ProcedureCreated(procedure);
            }

        public ILimitsPool Limits
            {
            get { return testLimits; }
            }

        /// <summary>
        /// Called when the scalar pool is changed.
        /// </summary>
        /// <param name="scalarBucket">
        /// The modified scalar scalarBucket.
        /// </param>
        /// <param name="scalarId">
        /// The ID of the scalar that was modified.
        /// </param>
        /// <param name="scalarIndex">The index of scalarId in the scalarBucket.</param>
        public void ProcedureScalarChanged(ScalarBucket scalarBucket, Guid scalarId, int scalarIndex)
            {
            procedureScalarHandler.ProcedureScalarChanged(scalarBucket, scalarId, scalarIndex);

            // If the DMA manual flag is true then we are in manual mode
            if (dmaControl != null && dmaControl.ManualFlag)
                {
                dmaControl.DMAManual.HandleManualOscProcedureScalarChanged(scalarId);
                }
            }

        ///<summary>
        /// Sets the variables used by the user.
        ///</summary>
        /// <remarks>
        /// The AresG2 and RSAG2 instrument default to SI Units padded by 1.
        /// </remarks><param name="preferences">The instrument's variable preferences.</param>
        public void SetInstrumentVariablePreferences(IVariablePreferences preferences)
            {
            CheckParameter.ForNull(preferences, null);
            
            // SI Units In grams
            preferences["Gap"] = "millimetres";
            preferences["GeometryDimension"] = "millimetres";
            preferences["Angle"] = "radians";
            preferences["samplevolume"] = "ccm";
            preferences["strain"] = "percent";
            preferences["style"] = "textandsymbol";
            // Now based on flag
            // Use DMA define RSA uses the define Ares
            preferences["LinearCompliance"] = InstrType == TartInstrType.NGDMA || InstrType == TartInstrType.NGDMAOffline ? "newtons" : "grams";
            if (InstrType == TartInstrType.NGDMA || InstrType == TartInstrType.NGDMAOffline)
                {
                preferences["timeprocedure"] = "minutes";
                preferences["HeatFlow"] = "watts";
                }
            }

        public void OnFileLoaded(IResultsDoc document)
            {
            // Copy the instrument scalars into the procedure step if they were
            // offline, otherwise trust the data in the procedure and it will be
            // downloaded before the run starts
            if (document.RunningState == RunningState.NotRun)
                {
                SampleScalars.CopyToSample(document.Sample);
                SampleScalars.CopyToGeometry(document.Geometry);
                }
            }


        ///<summary>
        ///Gets the geometry factory associated with this instrument type.
        ///</summary>
        public IGeometryFactory GeometryFactory
            {
            // Created lazily on first use and then reused.
            get { return geometryFac ?? (geometryFac = new GeometryAresG2Factory(this)); }
            }

        /// <summary>
        /// Sends a geometry to instrument.
        /// </summary>
        public void SendGeometry(IGeometry geometry)
            {
            // Non-TART geometries, or sends made while offline, are silently ignored.
            if (geometry is ITartGeometry && IsOnline)
                {
                Notify(NotificationLevel.Status, TartInstrError.SendGeometry, geometry.Name);
                GeometryAresG2Helper.ToTart(geometry, this);
                }
            }

        public IGeometryManager GeometryManager
            {
            get { return geometryManager; }
            }

        /// <summary>
        /// Initializes the geometry support.
        /// </summary>
        public void InitializeGeometrySupport()
            {
            if (this.InstrumentType == InstrumentType.DMA)
                {
                geometryManager = new SimpleStepGeomMgr();
                }
            else
                {
                geometryManager = new AresG2GeometryManager ();
                }

            if (realtimeParam != null)
                {
                realtimeParam.InitForTest();
                }
            geometryManager.SelectedGeometryChanged += geometryManager_SelectedGeometryChanged;
            SampleScalars.SelectedGeometryChanged();
            }

        private void geometryManager_SelectedGeometryChanged(object sender, AppDocEventArgs e)
            {
            ConnectGeometryToInstrument();
            SampleScalars.SelectedGeometryChanged();
            UpdateVariableListSet();
            
            
            if (ScalarHelper != null)
                {
                ScalarHelper.OnGeometryChanged();
                }
            }

        /// <summary>
        /// Connects the geometry to instrument. This just pushes the geometry up to the instrument.  If the
        /// instrument is a simple instrument then there are additional formulas that may be included and
        /// need to adjusted on the geometry.
        /// </summary>
        private void ConnectGeometryToInstrument()
            {
            // Only the master pushes the selected geometry, and it updates limits first so they
            // match what is sent.
            if (geometryManager.SelectedGeometry != null && IsMaster)
                {
                testLimits.CurrentGeometry = geometryManager.SelectedGeometry;
                SendGeometry(geometryManager.SelectedGeometry);
                }
            }

        public IWpfFormScalarExtracter GetScalarExtracter(ScalarPool scalars, IVariablesHandler variablesHandler)
            {
            return TartUI != null ? TartUI.GetScalarExtracter(scalars, variablesHandler) : null;
            }

        #endregion

        #region Implementation of IImageProvider

        public IUIHandler UIHandler {get; set;}
        #endregion

        #region Implementation of ITartInstrument
        public ScalarPool ControlScalars
            {
            get
                {
                return controlScalars;
                }
            }

        public ResultsFile ResultsTarget
            {
            set { ResultsFactory.ResultsTarget = value; }
            }

        public bool SetOptions(IAppDoc runDoc)
            {
            IHasOptions doc = runDoc as IHasOptions;
            if (doc != null)
                {
                SetOptions(doc.Options);
                return true;
                }
            return false;
            }
        ///<summary>
        /// Sets the test.Options to linear Target Clip.
        ///</summary>
        public void SetOptions(Options options)
            {
            // Options are rebuilt from scratch, each controller adding its option scalars into the
            // same main bucket.
            options.ScalarPool.Clear();
            ScalarBucket targetBucket = options.ScalarPool.MainBucket;

            toITartInstrControlBase(CalScalars).MergeOptions(targetBucket);
            toITartInstrControlBase(GeneralScalars).MergeOptions(targetBucket);
            toITartInstrControlBase(MotorControl).MergeOptions(targetBucket);
            toITartInstrControlBase(StageControl).MergeOptions(targetBucket);
            toITartInstrControlBase(TempControl).MergeOptions(targetBucket);
            toITartInstrControlBase(TransducerControl).MergeOptions(targetBucket);
            if (DMAControl != null)
                toITartInstrControlBase(DMAControl as IInstrControlBase).MergeOptions(targetBucket);

            TartUI.UpdateOptions(options);
            }

        /// <summary>
        /// Determines if the scalar is an option scalar.
        /// </summary>
        /// <param name="id">      
        /// The id of the scalar.
        /// </param>
        ///
        /// <returns>True if the scalar is an option scalar; false otherwise.</returns>
        public bool IsOptionScalar(Guid id)
            {
            if (IsOnline)
                {
                if ((toITartInstrControlBase(CalScalars).IsOptionScalar(id)) ||
                    (toITartInstrControlBase(GeneralScalars).IsOptionScalar(id)) ||
                    (toITartInstrControlBase(MotorControl).IsOptionScalar(id)) ||
                    (toITartInstrControlBase(StageControl).IsOptionScalar(id)) ||
                    (toITartInstrControlBase(TempControl).IsOptionScalar(id)) ||
                    (DMAControl != null && toITartInstrControlBase(DMAControl as IInstrControlBase).IsOptionScalar(id)) ||
                    (toITartInstrControlBase(TransducerControl).IsOptionScalar(id)))
                    return true;
                }

            // Returns false when no controller claims the id; true while offline.
            return !IsOnline;
            }

        private ITartInstrControlBase toITartInstrControlBase(IInstrControlBase cntrlBase)
            {
            return cntrlBase as ITartInstrControlBase;
            }

        public bool RunTest(IAppDoc runDoc)
            {
            try
                {
                bool bRet = runTestEx(runDoc);
                // The open-furnace notice follows a run attempt whatever its result, and is
                // skipped for scripts, Factory users and manual oscillation starts.
                if (this.InstrumentType == InstrumentType.DMA)
                    {
                    if (!DMAControl.IsFurnaceClosed && !(MainApp.App as IAppAutomation).IsScriptContext && UserLevel != UserLevels.Factory)
                        {
                        if (!DMAControl.DMAManual.MeasureOscStartFlag)
                            {
                            TAMessageBox.Show(MainApp.App.MainForm, 
                            Properties.Resources.ProcedureCheckFurnaceOpenTitle, 
                            Properties.Resources.ProcedureCheckFurnaceOpenText, 
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                    }
                return bRet;
                }
            catch (ProcFactoryException ex)
                {
                string exception = AresG2ProcedureFactory.GetProcFacExceptionString(ex.ExceptionType);
                string ss = string.Format(Properties.Resources.RunTestFailed_ProfFacEx, exception, ex.FileName);

                MainAppNotify.NotifyDialog(NotificationLevel.Error, 29211, ss);
                return false;
                }
            catch (Exception ex)
                {
                MainAppNotify.NotifyDialog(NotificationLevel.Error, 29211, Properties.Resources.RunTestFailed_Ex, ex);
                return false;
                }
            }


        private bool runTestEx(IAppDoc runDoc)
            {
            IResultsDoc doc = runDoc as IResultsDoc;
            bool sendScript=false;

            if (this.InstrumentType == InstrumentType.DMA && dmaControl.DMAManual.MeasureOscStartFlag)
                sendScript = true;

            // A manual oscillation start on a Simple instrument lets a run be sent even when
            // RunState is not Inactive.
            if (doc != null && (RunState == RunState.Inactive || sendScript))
                {
                runProcedure = (Procedure)doc.Procedure;
                // check dependencies against the geometry
                runGeometry = doc.Geometry;
                runSample = doc.Sample;
                // The sample and geometry get the current offline scalar values before validation,
                // so CanRunProc checks what will actually be sent.
                runSample.SampleAutoSave = autoSaveOn;
                SampleScalars.CopyToSample(runSample);
                SampleScalars.CopyToGeometry(runGeometry);
                
                if (CanRunProc(runProcedure, runGeometry))
                    {
                    if (motorControl.MotorOp != (int)OpId.NoOp && !(InstrType == TartInstrType.NGDMA))
                        motorControl.DoCmd(MotorControlCmd.Stop);

                    SetOptions(runDoc);
                    BinOpList oplist = null;
                    ResultsTarget = (ResultsFile)doc.Results;
                    doc.Results.RunDateTime = DateTime.Now;

                    // Added to give the results file object a chance to store the scalars from
                    // current procedure step, for Scalars that are not completely understood as
                    // limits or instrument settings, but would want to store in the results
                    // file (sample dimensions, operator, etc)
                    doc.Results.BackupObjects();

                    // Method for simple steps is currently directly saving the state of the procedure
                    // into the results file object, so we can back this process up/restore it later 
                    // to account for the fact that we want to run the Simple Step as a long step,
                    // but retain the information in the results step about each step inside the
                    // Simple Step as it would actually run on the instrument.
                    bool isStep = procFactory.IsSimpleStepProcedure(runProcedure);

                    // This method call does not look like it detects mismatches in pretension ratios
                    //
                    if (procFactory.SetAsDefault(runProcedure))
                        {
                        oplist = procFactory.Linker.BuildProcScript(runProcedure, runGeometry, runSample, this);
                        }

                    // Any linker error aborts the run and leaves RunState Unknown; an oplist that
                    // was built is then never sent.
                    if (procFactory.Linker.HasErrors)
                        {
                        foreach (int line in procFactory.Linker.Errors.Keys)
                            {
                            if (procFactory.Linker.Errors[line] == CodeError.MissingCreepPreTestFile)
                                {
                                Notify(NotificationLevel.Error, TartInstrError.Misc,
                                       Properties.Resources.CreepPreTestFileMissing);
                                }
                            else if (procFactory.Linker.Errors[line] == CodeError.FlowRampSignMismatch)
                                {
                                Notify(NotificationLevel.Error, TartInstrError.Misc,
                                       Properties.Resources.FlowRampSignMismatch);
                                }
                            else
                                {
                                string errMsg = CalroVex.ISLCode.CompOp.OpFactory.Instance.CodeErrStr(procFactory.Linker.Errors[line]);
                                string err = String.Format(Properties.Resources.LinkerErrorTemplate, line, errMsg);

                                Notify(NotificationLevel.Error, TartInstrError.ScriptCompile, err);
                                }
                            }

                        RunState = RunState.Unknown;
                        }
                    else if (oplist != null)
                        {
                        // temporary, it is an ugly way to get the step vector to the GUI
                        aresTartScalars.SetStepVector(procFactory.Linker.StepSeqList);

                        int max = SuperTart.GetObjQty(Toc09Def.TocDef.OP_TBL_1);
                        // The op list must fit in OP_TBL_1; a count of exactly max is still
                        // accepted.
                        if (oplist.Count > max)
                            {
                            Notify(NotificationLevel.Error, TartInstrError.CodeSize);
                            return (false);
                            }
                        else
                            {
                            // Save a copy of what we are sending to the instrument for later
                            // diagnostic
                            saveBinOps(oplist);

                            // protects from multiple calls to run procedure.
                            SuperTart.ProcToCodeTbl(runProcedure);
                            // The transfer sequence is strictly ordered: OP_TBL_1, then REG_TBL,
                            // then the geometry, then the opcodes, and finally the start. Each
                            // step waits on the one before, and any failed wait returns false
                            // without starting.
                            SuperTart.SetCmdOpRemote(OpId.OpLbGoto2, zapOpVars);
                            // Without both transducer and motor power, nothing beyond the first
                            // transfer is sent, and each missing power source is reported below.
                            if (TransducerControl.XducerPower && MotorControl.MotorPower)
                                { // Wait for OP_TBL_1 to clear transport process 
                                if (SuperTart.WaitTx(Toc09Def.TocDef.OP_TBL_1))
                                    { // Send queued tx REG_TBL transport process 
                                    SuperTart.SetCmdOpRemote(OpId.OpLbGoto2, zapRegVars);
                                    if (SuperTart.WaitTx(Toc09Def.TocDef.REG_TBL))
                                        {
                                        // The geometry must come after the Control Scalars
                                        if (!sendScript)
                                            {
                                            SendGeometry(runGeometry);
                                            }
                                        // Send queued tx OP_TBL_2 transport process 
                                        if (SuperTart.PutOpCodes(oplist))
                                            {
                                            // Wait just a bit before releasing the temperature data to the results file FTP server
                                            if (SuperTart.WaitTxTime(Toc09Def.TocDef.OP_TBL_1, 16000))
                                                {
                                                aresTartScalars.InitIseStateVectors();

                                                InfoMsg(AresInfoMsg.SendStart);
                                                if (InstrType == TartInstrType.NGDMA)
                                                    {
                                                    DMAControl.LCDStatus = DMAStatus.Initializing;
                                                    DmaEotHelper.HandleEotScalars(runProcedure, this);
                                                    }
                                                InstrControlNotify.NotifyStart (runSample.Name);
                                                // The run starts at the linker's base address, and
                                                // the result of the start command is what RunTest
                                                // returns.
                                                return (SuperTart.SetCmdOpRemote(OpId.OpLbStart, new UVar(procFactory.Linker.BaseAddr)));
                                                }

                                            Notify(NotificationLevel.Error, TartInstrError.WaitTx, "OP_TBL-2 transport");
                                            return (false);
                                            }

                                        Notify(NotificationLevel.Error, TartInstrError.TartError);
                                        return (false);
                                        }

                                    Notify(NotificationLevel.Error, TartInstrError.WaitTx, "REG_TBL transport");
                                    return (false);
                                    } // End waiting for OP_TBL_1 transport 

                                Notify(NotificationLevel.Error, TartInstrError.WaitTx, "OP_TBL-1 transport");
                                return (false);
                                }

                            if (!TransducerControl.XducerPower)
                                {
                                Notify(NotificationLevel.Error, TartInstrError.XducerPower);
                                }
                            if (!MotorControl.MotorPower)
                                {
                                Notify(NotificationLevel.Error, TartInstrError.MotorPower);
                                }
                            return (false);
                            }
                        }
                    }
                }

            return (false);
            }

        public override bool StopTest(bool stopOnError = false)
            {
            // FTP scalars are updated only while the end-of-test transfer is still Idle, so an
            // in-progress transfer is not restarted.
            if (calScalars.EOTFtpState == AresCalScalars.FTPState.Idle)
                calScalars.UpdateFTPScalars((ResultsFile)resultsFactory.Results, true);
            return base.StopTest(stopOnError);
            }

        public override bool CanRun
            {
            get
                {
                // check for a manual osc
                if (this.InstrumentType == InstrumentType.DMA && dmaControl != null && dmaControl.DMAManual.MeasureOscStartFlag)
                    {
                    return true;
                    }
                else 
                    return (RunState == RunState.Inactive);
                }
            }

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

        public bool EndAcq()
            {
            if (IsOnline)
                {
                var n = (TransducerControl as AresG2TransducerControl).XducerOp;
                // An XducerOp of 0 means there is no acquisition to end, so no command is sent.
                if (n != 0)
                    {
                    InfoMsg(AresInfoMsg.SendEndAcq);
                    return (SuperTart.SetCmdOpRemote(OpId.OpLbReset, new UVar(0)));
                    }
                }

            return false;   
            }

        public bool IsePause()
            {
            // A pause is sent only while Busy with an active transducer op.
            if (RunState == RunState.Busy)
                {
                var n = (TransducerControl as AresG2TransducerControl).XducerOp;
                if (n != 0)
                    {
                    InfoMsg(AresInfoMsg.SendPause);
                    return (SuperTart.SetCmdOpRemote(OpId.OpZoneRead, new UVar(10)));
                    }
                }

            return false;   
            }
        #endregion

        #region Implementation of IRheologyInstrument

        public string ScalarFile
            {
            get
                {
                return Path.Combine(Prefs.UserPath, InstrumentTypeName + "\\TartScalars.scl");
                }
            }

        public string ScalarFileOffline
            {
            get
                {
                return Path.Combine(Prefs.UserPath, InstrumentTypeName + "\\TartScalarsOffline.scl");
                }
            }

        public string InstrumentFile
            {
            get
                {
                string s = Path.Combine(Prefs.DataPath, InstrumentTypeName + "\\");
                return s + SerialNumber + ".tart";
                }
            }

        public bool InitForTest()
            {
            if (!tempControl.InitForTest() ||
                !transducerControl.InitForTest() ||
                !stageControl.InitForTest() ||
                !motorControl.InitForTest() ||
                !sampleScalars.InitForTest())
                {
                Notify(NotificationLevel.Error, TartInstrError.InitFail);
                return false;
                }
            return true;
            }

        public bool CanRunProc(Procedure p, IGeometry g)
            {
            // An empty procedure is rejected without a notification.
            if (p.StepCount == 0)
                {
                return false;
                }
            if (g.InstrumentType != InstrumentType)
                {
                Notify(NotificationLevel.Error, TartInstrError.GeomInstrMismatch);
                return false;
                }

            var ag = g as ITartGeometry;
            // The cast assumes an ITartGeometry here; the geometry's validity is refreshed from
            // the instrument before it is tested.
            ag.UpdateFromInstrument(this);

            if (ag.IsValid == false || ag.InvalidGeometryReason != 0)
                {
                // The negative-gap-length reason is only a warning and lets the run go on; every
                // other invalid reason blocks it.
                if (ag.InvalidGeometryReason == InvalidGeometryNegativeGapLength)
                    {
                    string strMessage = string.Format("{0} ({1})", ag.InvalidGeometryText, ag.InvalidGeometryReason);
                    Notify(NotificationLevel.Warning, TartInstrError.InvalidGeom, strMessage);
                    }
                else
                    {
                    string strMessage = string.Format("{0} ({1})", ag.InvalidGeometryText, ag.InvalidGeometryReason);
                    Notify(NotificationLevel.Error, TartInstrError.InvalidGeom, strMessage);

                    return false;
                    }
                }

            // Every incompatible step is gathered so that a single notification lists all of them.
            List<Procedure> badsteps = new List<Procedure>();
            for (int x = 0; x < p.StepCount; x++)
                {
                Procedure pp = (Procedure)p.GetStep(x);
                if (!GeometryAresG2Factory.CanUseGeometry(g as RheologyGeometry, this, pp))
                    badsteps.Add(pp);
                }

            if (badsteps.Count != 0)
                {
                StringBuilder sb =
                    new StringBuilder(String.Format("\n\rGeometry: {0} \n\r", g.Name));
                foreach (Procedure pp in badsteps)
                    sb.Append(" Step: " + pp.Name + "\n\r");
                
                Notify(NotificationLevel.Error, TartInstrError.IncompatibleGeom, sb.ToString());
                return false;
                }

            // The final checks, and then InitForTest, run only after the geometry has passed.
            if (!finalProcCheck(p)) return false;

            return InitForTest();
            }

        public TimeSpan RunTime
            {
            get
                {
                // Elapsed time is measured from the instrument's new-page time, and is zero when
                // not running.
                if (IsRunning)
                    {
                    TimeSpan ts = DateTime.Now - SuperTart.NewPageTime;
                    return ts;
                    }
                return new TimeSpan(0);
                }
            }

        ///<summary>
        ///Gets the total number of results points for the procedure.
        ///</summary>
        public int PointCount
            {
            get { return resultsFactory.PointCount; }
            }

        ///<summary>
        ///Gets the result zone the instrument is current on.
        ///</summary>
        public int ZoneCount
            {
            get { return resultsFactory.LastZone; }
            }

        ///<summary>
        ///Gets the current test in the procedure the instrument is on.
        ///</summary>
        public int TestCount
            {
            get { return resultsFactory.LastTest;  }
            }


        public bool LoadInstrument()
            {
            return false;
            }

        public bool LoadInstrument(string fileName)
            {
            return false;
            }

        public bool SaveInstrument()
            {
            return false;
            }

        public PointDataDefinition GetPointDataDefinition(Guid pointDataType, ResultsMatrix resultsMatrix)
            {
            return pointDefs.GetPointDataDefinition(pointDataType, resultsMatrix);
            }

        /// <summary>
        /// Gets or sets the last results matrix to have its data modified (a waveform). This is
        ///  required to get notifications of waveform changes set up after the results matrix was last
        /// modified in a format that the instrument can handle.
        /// </summary>
        /// 
        /// <value>
        /// The last results matrix to have a change in data.
        /// </value>
        public ResultsMatrix LastWaveformMatrix
            {
            get { return pointDefs.LastWaveformMatrix; }
            set { pointDefs.LastWaveformMatrix = value; }
            }

        // share waveform data between instruments
        public void SetLastWaveformMatrix(ResultsMatrix rm, Guid dataPointDef)
            {
            LastWaveformMatrix = rm;
            if (OnWaveformChange != null)
                OnWaveformChange(rm, dataPointDef);
            }

        public Guid LastPointGraphType
            {
            get;
            set;
            }

        public event GeneralInstrument.WaveformMatrixChange OnWaveformChange;

        #endregion

        #region Implementation of IToolWindowProvider

        public IDockCntrl CreateToolWindow(string key)
            {
            return TartUI == null ? null : TartUI.CreateToolWindow(key);
            }

        public bool HandlesToolWindow(string key)
            {
            return TartUI == null ? false : TartUI.HandlesToolWindow(key);
            }

        /// <summary>
        /// Query whether the instrument can close a tool window.
        /// </summary>
        /// 
        /// <param name="control">The control.</param>
        /// 
        /// <returns>
        /// True if the instrument can close the tool window, false if not.
        /// </returns>
        public bool CanCloseToolWindow(IDockCntrl control)
            {
            return true;
            }

        public bool ShouldRestoreToolWindow(string key)
            {
            return TartUI == null ? true : TartUI.ShouldRestoreToolWindow(key);
            }

        public bool DoCreepPreTest()
            {
            var olnklr = (procFactory.Linker as AresG2ScriptLinker2);
            string peekFileName = olnklr.NextCreepPreTestFile;
            string fn =null;

            if (ResultsFactory != null)
                {
                // fn is always null here; the peeked file name is used only to save after a
                // successful send.
                CreepPreTest cpt = new CreepPreTest(this, (ResultsFile)ResultsFactory.Results, fn);
                bool bRet = false;

                // A pre-test for another instrument type stops the run.
                if (cpt.InstrType != InstrumentType)
                    {
                    Notify(NotificationLevel.Error, TartInstrError.CreepPIDFailed);
                    StopTest(false);
                    return (false);
                    }

                if (cpt.IsValid)
                    {
                    cpt.LoadSettings(this);
                    if(cpt.Calc())
                        {
                        if(cpt.Send(this))
                            {
                            bRet = true;
                            // A null or empty pre-test file name skips the save, but the send
                            // still counts as a success.
                            if(peekFileName != null)
                                {
                                if (peekFileName.Length > 0)
                                    cpt.Save(peekFileName);
                                }
                            }
                        }
                    if (!bRet)
                        {
                        Notify(NotificationLevel.Error, TartInstrError.CreepPIDFailed);
                        StopTest(false);
                        }
                    }
                return bRet;
                }
            return (false);
            }

        public bool TweakMenuItem(MenuItemWrapper mi)
            {
            return TartUI == null ? false : TartUI.TweakMenuItem(mi);
            }

        public bool HandleCmd(string command, string parameter)
            {
            //not used
            return false;
            }

        public bool HandleCmd(MenuItemWrapper mi)
            {
            return TartUI == null ? false : TartUI.HandleCmd(mi);
            }
        #endregion

        #region Implementation of IImageProvider

        public Panel ImageControlPanel
            {
            get
                {
                return TartUI == null ? null : TartUI.ImageControlPanel;
                }
            }

        public Image CaptureImage
            {
            get
                {
                return CreateCopyOfLastCapturedImage();
                }
            }

        public bool CaptureEnabled
            {
            get
                {
                return TartUI == null ? false : TartUI.CaptureEnabled;
                }
            set
                {
                if (TartUI != null)
                    TartUI.CaptureEnabled = value;
                }
            }
        #endregion

        #region Implementation of IRealTimeProvider

        public IRealTimeHost RealTimeHost { get; set; }
        public IScalarViewProvider RealTimeScalars
            {
            get { return RealTimeParameters.RealTimeScalarProvider; }
            }

        public bool ShowStatus
            {
            get { return true; }
            }

        ///<summary>
        /// Gets the pool of general status scalars for the instrument.
        ///</summary>
        public ScalarPool StatusScalarPool
            {
            get { return experimentStatusScalars; }
            }

        public ScalarPool StatusScalars
            {
            get { return ControlScalars; }
            }

        public ToolStrip MainToolStrip
            {
            get { return TartUI == null ? null : TartUI.RealTimeRunningToolStrip; }
            }

        public ReadOnlyCollection<PaneContents> GetPanes()
            {
            return TartUI == null ? null : TartUI.GetRealTimePanes();
            }

        public RealTimePanes GetVisiblePanes()
            {
            return TartUI == null ? null : TartUI.GetVisibleRealTimePanes();
            }
        
        public void SetVisiblePanes(List<string> panes)
            {
            if (TartUI != null)
                TartUI.SetVisibleRealTimePanes(panes);
            }

        public void SetActivePane(string activePaneId)
            {
            if (TartUI != null)
                TartUI.SetActiveRealTimePane(activePaneId);
            }

        public  void OnRealTimePanelDisplayed()
            {
            if (TartUI != null)
                TartUI.OnRealTimePanelDisplayed();
            }

        public void OnRealTimePanelClosed()
            {
            if (TartUI != null)
                {
                TartUI.OnRealTimePanelClosed();
                }
            }

        public bool UseAlternativeSignalList
            {
            get { return true; }
            }

        public object GetScalarListView(out IRealTimeScalars scalarHelper)
            {
            //Hack for RSA G2 - sinse till has real setup then this should be passed into the constructor
            ScalarHelper = new AresRealTimeScalarSignals(this);
            scalarHelper = ScalarHelper;
            return TartUI.GetScalarListView(scalarHelper as ISignalViewModel);
            }

        #endregion

        #region Implementation of INavigationProvider

        ///<summary>
        /// Gets the Instrument Gap.
        ///</summary>
        public double InstrumentGap
            {
            // Without a stage controller, a fixed gap of 0.002 is reported.
            get { return StageControl != null ? StageControl.CurrentGap : 0.002; }
            }

        ///<summary>
        ///The instruments gap tolerance.
        ///</summary>
        public double GapTolerance
            {
            get { return gapScalars.GapTolerance; }
            }

        public int GapTimeInTolerance
            {
            get { return 0; }
            }

        public bool DoWaitForGap
            {
            get { return false; }
            }

        ///<summary>
        /// Checks the actual instrument gap against a target gap.
        ///</summary>
        public bool CheckGap(IGeometry geometry)
            {
            if (!IsOnline)
                return (false);

            if (this.InstrumentType == InstrumentType.DMA)
                {
                using (DmaGapChecker gc = new DmaGapChecker(geometry as RheologyGeometry, this))
                    {
                    return (gc.CheckGap(gapScalars.GapCheckingRequired));
                    }
                }
            else
                {
                using (AresG2GapChecker gc = new AresG2GapChecker(geometry as RheologyGeometry, this))
                    {
                    return (gc.CheckGap(gapScalars.GapCheckingRequired));
                    }
                }
            }


        /// <summary>
        /// Send the set gap command.
        /// </summary>
        /// <param name="geometry">
        /// The geometry corresponding to the gap we are setting.
        /// </param>
        /// <returns>True if successful.</returns>
        public bool SetGap(IGeometry geometry)
            {
            stageControl.DoCmd(StageCommand.Zero);
            return true;
            }

        public bool CanMoveHeadUp(double requiredGap = Double.NaN)
            {
            return true;
            }

        public bool DoPromptGoToGap
            {
            get { return true; }
            }

        /// <summary>
        /// Performs final checks on the procedure before running it, specifically around high temperature
        /// applications. 
        /// </summary>
        /// <param name="p">
        /// The procedure to be run.
        /// </param>
        /// <returns>true if it continue, false if it not.</returns>
        private bool finalProcCheck(Procedure p)
            {
            // Find the max temperature.
            Guid[] scalarIds = { CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureTemperature, CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureEndTemperature };
            // Starts at 0, so procedures that have only negative temperatures give tmax 0 and
            // never prompt.
            double tmax = 0;
            bool bSaveSave = false;
            // Find the max temperature.
            for (int i = 0; i < p.StepCount; i++)
                {
                Procedure p1 = (Procedure)p.GetStep(i);

                // Disabled steps count toward neither the temperature maximum nor image capture.
                if (p1.Disabled)
                    continue;
                
                // do for temp and ETemp
                foreach (var scalarId in scalarIds)
                    {
                    if (p1.ScalarPool.MainBucket.Contains(scalarId))
                        {
                        double temp = p1.ScalarPool[scalarId].GetNumericValue();
                        if (temp > tmax)
                            tmax = temp;
                        }
                    }
                // check for image saving
                if (p1.ScalarPool.MainBucket.Contains(CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureSaveImage))
                    {
                    if (p1.ScalarPool.MainBucket[CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ProcedureSaveImage].GetBool())
                        bSaveSave = true;
                    }
                }
            if (bSaveSave == true)
                CaptureEnabled = true;

            // Method currently looped to run each procedure step into it's own instrument run, eventually it should be returned to the working model
            // but this needs to be done in an investigative basis until the simple steps work from the UI and we have 2 days to spare for testing. 
            if (InstrumentType == InstrumentType.DMA)
                {
                // Check the steps of the current procedure to see if any would, on their own, cause the cradle to heat too high, or apply too much force to the clamp
                if (!DMATestChecker.FinalProcCheckDmaBearingGas(this.DMAControl, tmax)) return false;
                // Check to make sure there are no repeat steps in the Procedure
                if (!DMATestChecker.CheckRepeatSteps(p)) return false;
                // Check to make sure that test steps are using the proper number of samples per point
                if (!DMATestChecker.CheckDMAPointCount(p)) return false;
                }
            else
                {
                // this will trigger turning on nitrogen
                if (tmax > 500)
                    {
                    var res = TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.ProcedureCheckTitle,
                                                Properties.Resources.ProcedureCheckHighTemp, MessageBoxButtons.YesNo,
                                                MessageBoxIcon.Exclamation);
                    return res == DialogResult.Yes;
                    }
                }
            return true;
            }

        public bool ShowWarningWhenTaringGap
            {
            get { return gapScalars.ShowWarningWhenTaringGap; }
            set { gapScalars.ShowWarningWhenTaringGap = value; }
            }

        #endregion

        #region Implementation of IRheologyInstrument

        public RheologyInstrumentActivity Activity { get; internal set; }

        public string RealTimeStatus
            {
            get
                {
                // Map the instrument activity to a string
                string str;
                // Status codes for DMA LCD, we need to abstract for all instrument
                // probably need a different UI for each instrument
                if (InstrumentType == InstrumentType.DMA)
                    {
                    if (RunState == RunState.TimeOut)
                        return (Properties.Resources.StatusDMATimeOut);

                    if (RunState == RunState.Offline)
                        return(Properties.Resources.StatusDMAOffline);

                    if (RunState == RunState.Error)
                        return (Properties.Resources.StatusDMAError);

                    // After a DMA reboot the locally held LCD status is shown instead of the
                    // instrument's.
                    DMAStatus status = dmaControl.IsDMAReboot ? dmaControl.LCDStatusLocal : dmaControl.LCDStatus;

                    if (status == DMAStatus.NoPosnCal)
                        return (Properties.Resources.StatusDMANoPosnCal);

                    if (status == DMAStatus.WarmUp)
                        return (Properties.Resources.StatusDMAWarmUp);

                    // For a busy DMA the raw LCD status name is shown, not the activity text.
                    if (IsBusy || IsRunning)
                        return status.ToString();
                    }
 
                // Default
                str = String.Empty;

                if ( IsBusy || IsRunning)
                    {
                    switch (Activity)
                        {
                        case RheologyInstrumentActivity.Calibrating:
                            str = Properties.Resources.StatusCalibrating;
                            break;
                        case RheologyInstrumentActivity.OscillationManual:
                            str = Properties.Resources.StatusManualOscillationRunning;
                            break;
                        default:
                            str = Properties.Resources.StatusRunning;
                            break;
                        }
                    }
                else 
                    {
                    if (!IsOnline)
                        str = Properties.Resources.StatusOffline;
                    else
                        {
                        str = Activity == RheologyInstrumentActivity.OscillationManual ? Properties.Resources.StatusManualOscillation : Properties.Resources.StatusIdle;
                        }
                    }

                return str;
                }
            }

        public bool CanStartRun
            {
            get
                {
                if (this.InstrumentType == InstrumentType.DMA)
                    {
                    // A DMA that is not ready, or is rebooting, blocks any run.
                    if (dmaControl != null && (!dmaControl.IsDMAReady || DMAControl.IsDMAReboot) )
                        return false;
                    }

                IAppDoc editedDocument = (MainApp.App as IDocViewApp).ActiveDoc;
                if (editedDocument is IResultsDoc && (editedDocument as IResultsDoc).Results != null)
                    {
                    Procedure procedure = (Procedure)(editedDocument as IResultsDoc).Results.Procedure;
                    if (procedure != null)
                        {
                        // An active results document with no procedure, or with zero steps, blocks
                        // starting a run.
                        if (procedure.StepCount <= 0)
                            return false;
                        }
                    else
                        {
                        return false;
                        }
                    }

                // check for a manual osc
                if (this.InstrumentType == InstrumentType.DMA && dmaControl != null && DMAControl.DMAManual.MeasureOscStartFlag)
                    {
                    return (!IsBusy && IsMaster && !DMAControl.DMAManual.DirtyFlag);
                    }
                else
                    {
                    bool bReturn = false;
                    // A normal run needs all of these: not busy, Inactive, master, and no activity
                    // in progress.
                    if(!IsBusy)
                        if(RunState == RunState.Inactive)
                            if (IsMaster)
                                bReturn =(Activity == RheologyInstrumentActivity.Nothing);
                    return bReturn;
                    }
                }
            }

        #endregion

        #region Implementation of IRheologyInstrument

        public string TempReading
            {
            get
                {
                return realTimeTemperature != null ? realTimeTemperature.Text : String.Empty;
                }
            }

        /// <summary>
        /// Called when initialization is complete to let the instrument know the app is up and running and
        /// it is ok to perform some actions.
        /// </summary>
        public void OnInitializationComplete()
            {
            // Connect the geometry and update the lists before the UI is displayed
            // the aresG2 sometime crashes right after the UI is displayed.
            ConnectGeometryToInstrument();
            // Set after the geometry is connected, so idle processing never runs before the first
            // geometry push.
            doneFlag = true;
            }

        ///<summary>
        /// Ensure the offline files have finished loading so the code know that it is save to open a new
        /// result file.
        ///</summary>
        public bool InitializationComplete
            {
            get { return doneFlag; }
            }

        #endregion

        /// <summary>
        /// Query notifications to stream.
        /// </summary>
        /// 
        /// <param name="timeStart">The time start.</param>
        /// <param name="timeEnd">  The time end.</param>
        /// <param name="limit">    The limit.</param>
        /// <param name="filter">   
        /// Specifies the filter string that inidicates a filter of log entries.
        /// </param>
        /// <returns>
        /// List of NotifyRecords.
        /// </returns>
        public List<NotifyRecord> QueryNotificationsToStream(DateTime timeStart, DateTime timeEnd, int limit,
                                                             string filter)
            {
            var al = new List<NotifyRecord>();
            String sMsg;
            EvtCat eCat;
            EvtSeverity eSev;
            DateTime dtGMT;
            Int32 lEventID;

            if (IsOnline)
                {
                SuperTart.GoToFirstEvent();

                while (SuperTart.GetNextEvent(3, out lEventID, out sMsg, out eSev, out eCat, out dtGMT) > 1)
                    {
                    bool bMatchesFilter = true;
                    // An empty filter matches every message.
                    if (filter.Length > 0)
                        {
                        if (!sMsg.Contains(filter))
                            bMatchesFilter = false;
                        }

                    if ( (dtGMT >= timeStart && dtGMT <= timeEnd) && bMatchesFilter)
                        {
                        WindowsIdentity wi = WindowsIdentity.GetCurrent();
                        string username = wi != null ? wi.Name : "Unknown";
                        // Event ids are shifted into this instrument's notification range. For
                        // example, event 5 becomes 20005, cut to ushort.
                        ushort mNum = (ushort) (AresG2InstrErrorBase + lEventID);

                        NotifyRecord nr = new NotifyRecord((byte) TartUI.NotificationFromTartSeverity(eSev), mNum, sMsg, 0, Guid.Empty, string.Empty, username)
                            {
                            timeSent = dtGMT.Ticks,
                            machineID = Name
                            };
                        al.Add(nr);
                        }
                    }

                // Only the newest limit matching records are kept, assuming events arrive oldest
                // first. For example, 120 matches with limit 100 drops the first 20.
                if (al.Count > limit)
                    {
                    int removeCount = al.Count - limit;
                    al.RemoveRange(0, removeCount);
                    }
                }
            return (al);
            }

        /// <summary>
        /// Gets the panel for the calibration tabs.
        /// </summary>
        public Panel CalibrationFilePanel
            {
            get { return TartUI.CalibrationFilePanel; }
            }

        public bool BeforeCloseDocument(IAppDoc document)
            {
            bool ok = true;
            if (document is IResultsDoc)
                {
                // Results documents cannot be closed while running.
                if ((document as IResultsDoc).RunningState == RunningState.Running)
                    {
                    ok = false;
                    }
                }


            return ok;
            }

        public bool AllowCloseDocument(IAppDoc document)
            {
            return !(document is IResultsDoc) || !((document as IResultsDoc).IsExperimentDoc);
            }

        public bool CanCloseApp()
            {
            // Confirms that the user wants to close the app and allow the instrument to keep on going.
            bool canClose = true;
            // Closing during a guarded busy run needs confirmation; the run then goes on, and
            // CloseConnection stops it.
            if (MainApp.App.Guardian.Active && RunState == RunState.Busy)
                {
                canClose = TAMessageBox.Show(MainApp.App.MainForm, Properties.Resources.ExperimentRunTitle,
                                             Properties.Resources.CanCloseRunAppPrompt, MessageBoxButtons.YesNo,
                                             MessageBoxIcon.Question) == DialogResult.Yes;
                }
            return canClose;
            }

        public IResultsXmlExporter GetResultsExporter()
            {
            return new AresG2XmlExporter();
            }

        /// <summary>
        /// Gets a value indicating whether supports iupac schema.
        /// </summary>
        /// <value>
        /// true if supports iupac schema, false if not.
        /// </value>
        /// <summary>
        /// The limits of the instrument's data.
        /// </summary>
        public ITartLimits DataLimits
            {
            get { return testLimits; }
            }

        /// <summary>
        /// Master changes are not reported by this instrument: handlers are not kept.
        /// </summary>
        public event EventHandler<EventArgs> MasterChanged
            {
            add { }
            remove { }
            }

        IResultsFile IInstrument.Results
            {
            get { return Results; }
            }

        IResultsFile IInstrument.CreateExperiment()
            {
            return CreateExperiment();
            }

        /// <summary>
        /// Shows a results file the instrument made as a document of the application, with its
        /// default views.
        /// </summary>
        public void PublishResultsToTriosUi(IResultsFile results)
            {
            if (MainApp.App is IDocViewApp app && app.Create(results, this) is IResultsDoc doc)
                {
                doc.CreateDefaultViews();
                app.Add(doc);
                }
            }

        IResultsFile IInstrumentDataImportSupport.CreateResultsFileForImport()
            {
            return CreateResultsFileForImport();
            }

        void IInstrumentDataImportSupport.SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables)
            {
            SetProcedureAndRampTypeForImport((ResultsZone)step, variables);
            }

        object IXAMLFormLoader.LoadXAMLFormFromProcedure(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
            {
            return LoadXAMLFormFromProcedure(doc, (Procedure)procedure, limits);
            }

        /// <summary>
        /// The instrument UI has no geometry XAML form loader: no form is made.
        /// </summary>
        public object LoadXAMLFormFromGeometry(string fileName, ScalarPool pool, IScalarsEditable scalarsEditable, ILimitsPool limitsPool, bool doEnableGeometryForm, DocumentViewType documentViewType)
            {
            return null;
            }

        public System.Drawing.Image CreateCopyOfLastCapturedImage()
            {
            IImageProvider imageProvider = TartUI as IImageProvider;
            return imageProvider != null ? imageProvider.CreateCopyOfLastCapturedImage() : null;
            }

        public bool DefaultToLiveDisplay
            {
            get { return false; }
            }

        /// <summary>
        /// Not supported on this instrument.
        /// </summary>
        public bool InstrumentIsInRheoGuideMode
            {
            get { return false; }
            }

        public string GetGeometryDirectory()
            {
            return MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.User, InstrumentTypeName, "Geometry");
            }

        public void ProcedureAccessoryChanged(IProcedure procedure)
            {
            }

        public IRunnableProc GetRunnableProcedure(IProcedure step)
            {
            return GetRunnableProcedure((Procedure)step);
            }

        public bool SupportsIUPACSchema
            {
            get { return true; }
            }

        public bool CheckCanRun(IResultsFile testDefinition, bool atRunStart, out string message)
            {
            message = "";
            if (atRunStart)
                {
                if (TartInstrumentBase.IsDMA(InstrType))
                    {
                    // Check for geometry for Clamp geometry with invalid calibration constants
                    return CheckGeometryCalibratedValues(testDefinition);
                    }
                }
            return true;
            }

        private bool CheckGeometryCalibratedValues(IResultsFile testDefinition)
            {
            DMAClampGeometry clampGeom = testDefinition.Geometry as DMAClampGeometry;
            if (clampGeom != null)
                {
                return clampGeom.CheckCalibratedValues();
                }
            return true;
            }

        public bool IsProcedureInstrumentTypeValid(InstrumentType instrumentType)
            {
            return instrumentType == InstrumentType;
            }

        public event EventHandler<StepRunEventArgs> StepRunStarted;

        public void OnStepRunStarted()
            {
            EventHandler<StepRunEventArgs> h = StepRunStarted;
            if (h != null)
                {
                h(this, new StepRunEventArgs());
                }
            }

        public IRunnableProc GetRunnableProcedure(Procedure step)
            {
            // A runnable wrapper is given only to the master at user levels numbered 4 or lower;
            // otherwise the result is null.
            if ((int) UserLevel <= 4 && IsMaster)
                return new ARESRunnableProcedureWrapper(step, this);

            return null;
            }

        public void RemoteRunStarted()
            {
            }

        public void RemoteRunEnded()
            {
            }

        public bool ShouldShowContext(string contextKey)
            {
            bool show = false;
            switch (contextKey)
                {
                // This experiment pane is for the procedure tab
                case "Experiments":
                case "History":
                    show = true;
                    break;
                case "Geometry":
                    show = !IsDMA(InstrType);
                    break;
                case "Calibration":
                    // With no Guardian, the calibration pane shows whenever the instrument is
                    // online.
                    show = IsOnline && (MainApp.App.Guardian != null ? MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting) : true);
                    break;
                default:
                    ;
                    break;
                }

            return show;
            }

        public bool IsPaneOwnerDrawn(string contextKey)
            {
            bool isOwnerDrawn = false;
            switch (contextKey)
                {
                case "Calibration":
                case "Geometry":
                case "History":
                    isOwnerDrawn = true;
                    break;
                default:
                    ;
                    break;
                }

            return isOwnerDrawn;
            }

        public object GetOwnerDrawnPane(object container, string contextKey, out bool addedByOwner, out object toolStrip)
            {
            object control = null;
            addedByOwner = false;
            toolStrip = null;
            switch (contextKey)
                {
                case "Calibration":
                    control = CalibrationFilePanel;
                    break;
                case "Geometry":
                    control = GeometryManager;
                    toolStrip = GeometryManager.ToolStrip;
                    break;
                case "History":
                    control = UIHandler.GetOwnerDrawnPane(container, contextKey, out addedByOwner, out toolStrip);
                    break;
            }

            return control;
            }

        #region IInstrumentDataImportSupport Members

        /// <summary>
        /// Gets the allowed variables for import.
        /// </summary>
        /// <value>
        /// The allowed variables for import.
        /// </value>
        public List<Guid> AllowedVariablesForImport
            {
            get
                {
                // Allow all variables, the instrument will not allow a run or save if the data is not
                // valid.
                var allowedIds = new List<Guid>()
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

                if (TartInstrumentBase.IsDMA(this.InstrType))
                    {
                    allowedIds.Add(VariableConstants.ExtensionalStiffness);
                    allowedIds.Add(TartVariableConstants.DMATotalForce);
                    allowedIds.Add(TartVariableConstants.DMATotalStress);
                    allowedIds.Add(TartVariableConstants.PretensionRatio);
                    allowedIds.Add(TartVariableConstants.TransForceMagData);
                    }

                return allowedIds;
                }
            }

        /// <summary>
        /// Create a file for using when importing data for an instrument.
        /// </summary>
        /// <returns>
        /// A valid results file.
        /// </returns>
        public ResultsFile CreateResultsFileForImport()
            {
            // Imported data files are always made as extended-range Ares files, whatever this
            // instrument's type.
            return new ResultsFileDataImport(InstrumentRange.Extended, InstrumentType.AresG2, (short) 11066);
            }

        /// <summary>
        /// Sets the procedure and ramp type for import based on the data supplied and the variable Ids
        /// selected by the user to map as required data.
        /// </summary>
        /// <param name="step">     
        /// The zone containing a modified procedure step that needs to have its procedure type and ramp type set
        /// correctly.
        /// </param>
        /// <param name="variables">
        /// The list of variables selected by the user.
        /// </param>
        public void SetProcedureAndRampTypeForImport(ResultsZone step, List<Guid> variables)
            {
            // 1) if they have G' or G'' or Tan Delta
            // --> G', G'' : Oscillatory : Temp and (Frequency or Angular_Frequency)
            //
            ProcedureType procType = ProcedureType.Steady;
            // Ramp type 1 is the default kept for steady data with no oscillatory or creep
            // variables.
            int rampType = 1;

            // Oscillatory variables are tested first, so data that also holds compliance or
            // modulus is still typed as oscillatory.
            if ( (variables.Contains(VariableConstants.GPrime) || variables.Contains(VariableConstants.EPrime) 
                 || variables.Contains(VariableConstants.GDoublePrime) || variables.Contains(VariableConstants.EDoublePrime) )
                || variables.Contains(VariableConstants.TanDelta))
                {
                procType = ProcedureType.Oscillation;
                // Check for Frequency or G'/G'' convertable
                if (variables.Contains(VariableConstants.Frequency) || variables.Contains(VariableConstants.AngularFrequency))
                    {
                    rampType = 1; // Linear
                    }
                else
                    {
                    rampType = 5; // User defined, remapped from Fixed Frequency for Import
                    }
                }
            // 2) OR if they have Compliance/Modulus
            // --> Creep and Recovery
            else if (variables.Contains(VariableConstants.Compliance) || variables.Contains(VariableConstants.RecoverableCompliance)
                     || variables.Contains(VariableConstants.Modulus) 
                     || variables.Contains(VariableConstants.ExtensionalCompliance) 
                     || variables.Contains(VariableConstants.RecoverableExtensionalCompliance)
                     || variables.Contains(VariableConstants.ExtensionalModulus))
                {

                procType = ProcedureType.CreepRecovery;
                // Decipher creep or recovery?
                if (variables.Contains(VariableConstants.Modulus) || variables.Contains(VariableConstants.ExtensionalModulus))
                    {
                    rampType = 2;  // Recovery for Modulus
                    }
                else
                    {
                    rampType = 1;  // But prescribed from compliance data?
                                   // Sweetness just tells the instrument to pretend it made the file and ramps were used
                    }
                }
            // 3) (Else, how will we know, default to?)
            // --> Ramp Step

            step.ProcedureType = procType;
            step.RampType = rampType;
            }

        #endregion

        public void BeforeSaveDocument(IAppDoc document)
            {
            
            }

        public void AfterSaveDocument(IAppDoc document)
            {
            
            }

        /// <summary>
        /// Gets a value indicating whether Instrument uses formloader.
        /// </summary>
        public bool UseFormLoader
            {
            get
                {
                return TartInstrumentBase.IsDMA(this.InstrType);
                }
            }

        /// <summary>
        /// Load XAML from procedure name.
        /// </summary>
        public object LoadXAMLFormFromName(string fileName)
            {
            if (UseFormLoader)
                return TartUI.LoadXAMLFormFromName(fileName);
            return null;
            }

        /// <summary>
        /// Load XAML from procedure step.
        /// </summary>
        /// <param name="doc">       
        /// If non-null, an experiment or history being run or being viewed.
        /// </param>
        /// <param name="procedure"> The primary procedure.</param>
        /// <param name="limits">    
        /// If non-null, the limits.
        /// </param>
        public object LoadXAMLFormFromProcedure(IResultsDoc doc, 
            Procedure procedure, List<ILimitsPool> limits)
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

        /// <summary>
        /// Gets a value indicating whether the last run succeeded.
        /// </summary>
        /// <value>true if last run succeeded, false if not.</value>
        public bool LastRunSucceeded
            {
            get { return true; }
            }


        private bool AutoResultsDocTested
            {
            get;
            set;
            }

        /// <summary>
        /// Handle automation.
        /// </summary>
        /// <param name="commandToProcess">The AutomationCommand to process.</param>
        /// <param name="activeDoc">The active doc the command should be applied to, may be null.</param>
        /// <param name="resetAutomationSuspended">True to a resets an automation suspended flag or false to
        /// leave the suspended flag set.</param>
        public String HandleAutomation(AutomationCommand commandToProcess, IAppDoc activeDoc, out bool resetAutomationSuspended)
            {
            string errMessage = String.Empty;
            resetAutomationSuspended = true; // This is what most Handle methods do

            // Only handle commands if the active doc is a results doc
            IResultsDoc resultsDoc = activeDoc as IResultsDoc;
            if (resultsDoc != null)
                {
                if (commandToProcess.CommandMatch("Geometry"))
                    {
                    // Geometry names are trimmed; procedure file and sample names are used exactly
                    // as given.
                    string geometryName = commandToProcess.Parameter.Trim();
                    if (!String.IsNullOrEmpty(geometryName))
                        {
                        string handleMessage = SelectGeometry(geometryName);
                        errMessage = AppendErrorMessage(handleMessage, errMessage);

                        // This command was handled
                        commandToProcess.Handled = true;
                        }
                    }
                else if (commandToProcess.CommandMatch("Procedure"))
                    {
                    string fileName = commandToProcess.Parameter;
                    if (!String.IsNullOrEmpty(fileName))
                        {
                        var aa = (MainApp.App as IAppAutomation);
                        if (aa != null)
                            {
                            string errorMessage = aa.LoadProcedureDocument(fileName, resultsDoc);
                            errMessage = AppendErrorMessage(errorMessage, errMessage);

                            // This command was handled
                            commandToProcess.Handled = true;
                            }
                        }
                    }
                else if (commandToProcess.CommandMatch("Sample"))
                    {
                    string sampleName = commandToProcess.Parameter;
                    if (!String.IsNullOrEmpty(sampleName))
                        {
                        resultsDoc.Sample.Name = sampleName;

                        // This command was handled
                        commandToProcess.Handled = true;
                        }
                    }
                }

            return errMessage;
            }


        /// <summary>
        /// Validate automation data.
        /// </summary>
        /// <param name="commandToValidate">The AutomationCommand to process.</param>
        /// <param name="activeDoc">The active doc the command should be applied to, may be null.</param>
        /// <param name="errorMessage">Any Error message, not valid if the command was not processed.</param>
        public bool ValidateAutomation(AutomationCommand commandToValidate, IAppDoc activeDoc,
            out string errorMessage)
            {
            bool processed = false;
            bool activeResultsDocNotResults = false;
            errorMessage = String.Empty;

            IResultsDoc resultsDoc = activeDoc as IResultsDoc;
            // Recognised commands report processed even when the parameter is empty and nothing is
            // checked.
            if (commandToValidate.CommandMatch("Geometry"))
                {
                string geometryName = commandToValidate.Parameter.Trim();
                if (!String.IsNullOrEmpty(geometryName))
                    {
                    // find the geometry
                    if (resultsDoc != null)
                        {
                        errorMessage = ValidateGeometry(geometryName);
                        }
                    else
                        {
                        activeResultsDocNotResults = true;
                        }
                    }

                processed = true;
                }
            else if (commandToValidate.CommandMatch("Procedure"))
                {
                string fileName = commandToValidate.Parameter;
                if(!String.IsNullOrEmpty(fileName))
                    {
                    if (resultsDoc != null)
                        {
                        var aa = MainApp.App as IAppAutomation;
                        if (aa != null)
                            {
                            errorMessage = aa.ValidateProcedureFileName(fileName);
                            }
                        }
                    else
                        {
                        activeResultsDocNotResults = true;
                        }
                    }

                processed = true;
                }
            else if (commandToValidate.CommandMatch("Sample"))
                {
                string sampleName = commandToValidate.Parameter;
                if (!String.IsNullOrEmpty(sampleName))
                    {
                    if (resultsDoc != null)
                        {
                        if (!ValidateFileName(sampleName))
                            {
                            errorMessage = String.Format(Properties.Resources.CommandLineInvalidSampleName, sampleName);
                            }
                        }
                    else
                        {
                        activeResultsDocNotResults = true;
                        }
                    }

                processed = true;
                }

            // Only one return error or AutoResultsDocTested so that only one dialog is popped when more than
            // one command is on the command line.
            if (activeResultsDocNotResults && !AutoResultsDocTested)
                {
                errorMessage = string.Format(Properties.Resources.CommandLineActiveDocumentNotResults, commandToValidate.CommandName);
                AutoResultsDocTested = true;
                }

            return processed;
            }

        /// <summary>
        /// Validate file name.
        /// </summary>
        /// <param name="fileName">Should contain only valid characters, no path only the file name.</param>
        /// <returns>True if the file name is valid.</returns>
        private static bool ValidateFileName(string fileName)
            {
            // A name is rejected if it has any invalid file-name or path character, which includes
            // path separators.
            string invalidChars = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            return fileName.IndexOfAny(invalidChars.ToCharArray()) < 0;
            }

        /// <summary>
        /// Append an error message to an existing error message?
        /// </summary>
        /// <param name="message">The new message to append.</param>
        /// <param name="errorMessages">The current accumulation of error messages.</param>
        /// <returns>the updates error messages.</returns>
        private static string AppendErrorMessage(string message, string errorMessages)
            {
            string errMessage = errorMessages;
            if (!String.IsNullOrEmpty(message))
                {
                // Messages are joined by newlines, with none before the first.
                if (errMessage.Length > 0)
                    {
                    errMessage += "\n";
                    }
                errMessage += message;
                }

            return errMessage;
            }

        /// <summary>
        /// Select geometry.
        /// </summary>
        private string SelectGeometry(string geometryName)
            {
            string errorMessage = String.Empty;
            geometryName = geometryName.Trim();
            if (geometryManager != null && !(String.IsNullOrEmpty(geometryName)))
                {
                IGeometryDoc geometryDoc = geometryManager.FindGeometry(geometryName);
                if(geometryDoc != null)
                    {
                    geometryManager.SelectGeometryDoc(geometryDoc, 0);
                    }
                else
                    {
                    errorMessage = string.Format(Properties.Resources.CommandLineGeometryNotFound, geometryName);
                    }
                }

            return errorMessage;
            }

        /// <summary>
        /// Validate geometry before using it.
        /// </summary>
        private string ValidateGeometry(string geometryName)
            {
            string errorMessage = String.Empty;
            geometryName = geometryName.Trim();
            if (geometryManager != null && !(String.IsNullOrEmpty(geometryName)))
                {
                IGeometryDoc geometryDoc = geometryManager.FindGeometry(geometryName);
                if (geometryDoc == null)
                    {
                    errorMessage = string.Format(Properties.Resources.CommandLineGeometryNotFound, geometryName);
                    }
                }

            return errorMessage;
            }

        public void MatchSimpleStep(IResultsFile rf)
            {
            if (this.InstrumentType == InstrumentType.DMA && rf != null &&
                rf.Procedure != null && rf.Doc != null)
                {
                bool express = rf.Procedure.IsExpress;
                // The Simple-step mode follows the file's express flag, but the preference is not
                // saved here.
                if (IsSimpleStep != express)
                    IsSimpleStep = express;
                }
            }

        public FileTokenHelper TokenHelper
            {
            get
                {
                if (TartInstrumentBase.IsDMA(this.InstrType))
                    {
                    return new DmaFileTokenHelper();
                    }
                return new RheologyFileTokenHelper();
                }
            }

        #region Implementation of IInstrumentClamps

        public bool UsesClamps
            {
            get { return TartInstrumentBase.IsDMA(InstrType); }
            }

        #endregion

        public bool PerformEndResultFileTask(object item = null)
            {
            return ProcedureBatchHelper.PerformEndResultFileTask(this.Results);
            }
        }
    }
