/*
 * Abstract partial base for Mercury thermal instruments: derived instruments supply standards,
 * signal lists, test and mode lists, results files, calibration summaries, tray pans and
 * auto-calibration objects, while this part wires them to the application services from the
 * bootstrapper singleton. It handles "PauseSequence" and "ResumeSequence" requests: a pause only
 * sets a one-shot flag, which ContinueSequence reads and clears at the next sequence step together
 * with a run-file location check. It loads and saves the sample tray as a count followed by
 * fast-serialized pans, either on the instrument or in a local file. It also builds procedure
 * preambles from tests, creates the camera panel on first use, and logs first-chance exceptions.
 */
using System;
using INST_ACCESS = CalroVex.XmlRpc.INST_ACCESS;
using RequestCenter;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalResources.Properties;
using System.Windows.Forms;
using System.Drawing;
using CalroVex.General;
using System.Runtime.ExceptionServices;
using System.Diagnostics;
using CalroVex.Utils;
using System.Threading;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using System.IO;
using System.Threading.Tasks;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using System.Collections.Concurrent;
using CalroVex.VideoCapture;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using System.Diagnostics.CodeAnalysis;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonSchedulingService;
using CalroVex.MercuryCommonUnitsService;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.AppCommonContainer;
using CalroVex.Mercury.General.AutoCalClasses;

namespace CalroVex.Mercury.General
{
    [ExcludeFromCodeCoverage]
    [ExcludeClassFromCodeCoverage]
    public abstract partial class TriosMercuryCommonInstrument : AppCommonInstrument,
        INavigationProvider,
        IInstrumentDocumentSupport,
        IExecutionServiceErrorDelegate,
        IExecutionServiceInstrumentDelegate,
        ITestServiceTriosPluginDelegate,
        IApplicationServiceTriosPluginDelegate,
        IService,
        ICmdConsumer,
        ICalibrationSummaryManagement,
        IVeryFastSerializableObjectFactory,
        ISupportsInstrumentCalibration,
        IInstrumentDataSupport,
        IFileTokens,
        ICalibrationServiceTriosPluginDelegate,
        IInstrumentActivity,
        IInstrumentAutomation,
        IInstrControlProxy,
        ISupportEndOfResultFileAction,
        IInstrumentInitialization,
        IImageProvider
    {
        #region members

        #region methods in base class
        /// <summary>
        /// Current temperature K-cell standards; each derived instrument decides where the list is
        /// stored.
        /// </summary>
        public abstract List<MercuryTemperatureKCellStandard> TemperatureStandardsList { get; set; }

        /// <summary>
        /// Returns default temperature standards list.
        /// </summary>
        public abstract List<MercuryTemperatureKCellStandard> DefaultTemperatureKCellStandards { get; }

        /// <summary>
        /// Current CTE standards list; storage is left to the derived instrument.
        /// </summary>
        public abstract List<MercuryCTEStandard> CTEStandardList { get; set; }
        /// <summary>
        /// Returns default CTE standards list, used when instrument is not connected.
        /// </summary>
        public abstract List<MercuryCTEStandard> DefaultCTEStandards { get; }

        /// <summary>
        /// Maps signal numbers to names; the modulated flag is passed through so a derived
        /// instrument can return a different set for each case.
        /// </summary>
        public abstract Dictionary<int, string> ExtraSignalList(bool modulated);

        public abstract List<int> AllKnownSignals();

        public abstract List<MercuryTemperatureKCellStandard> GetTemperatureStandardTable();

        /// <summary>
        /// When no user level is given, ApplicationUserLevel.CrankCore is used, as it is for
        /// GetModeList.
        /// </summary>
        public abstract List<KeyValuePair<MercuryProcedureType, string>> GetTestList(MercuryTestMode testMode, ApplicationUserLevel userLevel = ApplicationUserLevel.CrankCore);

        public abstract List<KeyValuePair<MercuryProcedureType, string>> GetTestList();
        public abstract List<KeyValuePair<MercuryTestMode, string>> GetModeList(ApplicationUserLevel userLevel = ApplicationUserLevel.CrankCore);

        public abstract string GetTestTypeName(MercuryProcedureType testType);

        /// <summary>
        /// Signal numbers offered at the given user level, chosen by the derived instrument.
        /// </summary>
        public abstract List<int> GetUserLevelSignals(ApplicationUserLevel userLevel);

        public abstract int TriosInstrumentProtocolVersion { get; }

        /// <summary>
        /// Results file shared with the derived instrument; new files come from
        /// CreateNewResultsFile.
        /// </summary>
        protected ResultsFileMercury _resultsFile;
        /// <summary>
        /// Factory hooks: each derived instrument builds its own test service, results file, zone
        /// per procedure and calibration summaries.
        /// </summary>
        protected abstract ITestService CreateSpecificTestService();
        public abstract ResultsFileMercury CreateNewResultsFile();
        protected abstract IResultsZone InitializeZone(IMercuryProcedure procedure, IResultsFile resultsFile);
        protected abstract List<Guid> VariablesToHideFromUser { get; set; }
        protected abstract void LoadInInstrumentSpecificUserViews();
        /// <summary>
        /// Builds a calibration summary of the given type from an analysis file;
        /// CreateCalSummaryFromInstrument builds one from the connected instrument instead.
        /// </summary>
        public abstract ICalibrationSummaryBase CreateSpecificCalSummary(CalibrationTypes type, IResultsFile analysisFile);
        public abstract ICalibrationSummaryBase CreateCalSummaryFromInstrument(CalibrationTypes type);
        /// <summary>
        /// Reads a calibration summary back from a binary stream; GetInstance returns null, so
        /// calibration summaries are read here rather than through the fast-serialization factory.
        /// </summary>
        public abstract ICalibrationSummaryBase ReadDerivedCalSummary(CalibrationTypes type, BinaryReader reader, ITestService testService = null);

        protected abstract void ClearTestsSampleInfo(ITest test);

        /// <summary>
        /// Tray used by LoadTray when the instrument is not connected or a pan fails to
        /// deserialize.
        /// </summary>
        public abstract List<IThermalPan> GetDefaultTray();
        /// <summary>
        /// Creates the empty pan that LoadTray fills through FastRead; its type must match what
        /// SaveTray wrote.
        /// </summary>
        protected abstract IThermalPan CreateThermalPan();

        /// <summary>
        /// Auto-calibration object, produced by CreateAutoCalFromProcedureType for a procedure type
        /// and identifier.
        /// </summary>
        protected IAutoCalInterface _autoCal;
        protected abstract IAutoCalInterface CreateAutoCalFromProcedureType(MercuryProcedureType procedureType, Guid guid);

        #endregion

        #region members in base class

        /// <summary>
        /// Video capture control and camera panel are created together the first time
        /// ImageControlPanel is read.
        /// </summary>
        protected VideoCaptureControlEx _videoCaptureControlEx;
        protected CameraPanel _cameraForm;
        protected IMercuryInstrument _theMercuryInstrument;
        protected ISignalsService _theSignalsService;

        #endregion

        /// <summary>
        /// Kept in a field so the same delegate instance is available for removal from
        /// AppDomain.FirstChanceException.
        /// </summary>
        protected EventHandler<FirstChanceExceptionEventArgs> _firstChanceExceptionHandler;
        protected bool disposed;

        private MercuryExperimentsDoc _experimentsDoc;

        /// <summary>
        /// Gets the image control panel.
        /// </summary>
        /// <value>The image control panel.</value>
        public Panel ImageControlPanel
        {
            get
            {
                // Created lazily: the first read builds both the capture control and the panel,
                // and later reads reuse them.
                if (_cameraForm == null)
                {
                    _videoCaptureControlEx = new VideoCaptureControlEx();
                    _cameraForm = new CameraPanel(_videoCaptureControlEx);
                }
                return _cameraForm.ImageControlPanel;
            }
        }

        /// <summary>
        /// Uses _cameraForm directly, which only ImageControlPanel creates, so that property must
        /// be read first or this call throws NullReferenceException.
        /// </summary>
        public Image CreateCopyOfLastCapturedImage() => _cameraForm.CreateCopyOfLastCapturedImage();

        /// <summary>
        /// Gets or sets a value indicating whether [capture enabled].
        /// </summary>
        /// <value><c>true</c> if [capture enabled]; otherwise, <c>false</c>.</value>
        public bool CaptureEnabled { get; set; } = false;

        /// <summary>
        /// Each service is looked up again on every access; when no bootstrapper exists the
        /// null-conditional yields null instead of throwing.
        /// </summary>
        public IExecutionService TheExecutionService => CalroVex.AppCommonContainer.BootstrapperSingleton.TheBootstrapper?.ExecutionService;
        public ISchedulingService TheSchedulingService => CalroVex.AppCommonContainer.BootstrapperSingleton.TheBootstrapper?.SchedulingService;
        public ITestService TheTestService => CalroVex.AppCommonContainer.BootstrapperSingleton.TheBootstrapper?.TestService;
        public ICalibrationService TheCalibrationService => CalroVex.AppCommonContainer.BootstrapperSingleton.TheBootstrapper?.CalibrationService;
        public IUnitsService TheUnitsService => CalroVex.AppCommonContainer.BootstrapperSingleton.TheBootstrapper?.UnitsService;
        /// <summary>
        /// Unlike the other services, the signals service comes from a field the derived instrument
        /// sets, not from the bootstrapper.
        /// </summary>
        public ISignalsService TheSignalsService => _theSignalsService;

        /// <summary>
        /// Derived instruments override this to return true when they support auto-pilot.
        /// </summary>
        public virtual bool SupportsAutoPilot => false;

        protected MercuryLogger _logger = new MercuryLogger();
        protected bool _initialFileSave = true;

        private object _resultsFileEventLock = new object();
        /// <summary>
        /// Unique tag per results zone, kept for the derived instrument.
        /// </summary>
        protected Dictionary<IResultsZone, UInt32> _zoneToUniqueTag = new Dictionary<IResultsZone, UInt32>();

        /// <summary>
        /// Command proxy associated with this instrument
        /// </summary>
        protected IInstrRunProxy _command_proxy;

        public IInstrRunProxy command_proxy { get { return _command_proxy; } }
        /// <summary>
        /// Reads through command_proxy, so it throws NullReferenceException while _command_proxy is
        /// unset.
        /// </summary>
        public IInstrControlLimits limits_proxy { get { return command_proxy.limits_proxy; } }

        /// <summary>
        /// Mercury reports status and calibration through its own services, not through proxies,
        /// so it has no status or calibration proxy.
        /// </summary>
        public CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrStatusProxy status_proxy { get { return null; } }

        /// <summary>
        /// Returns null for the same reason as status_proxy.
        /// </summary>
        public CalroVex.Common.ResultsHandler.InstrumentGeneral.ICalibrationProxyBase calibration_proxy { get { return null; } }

        /// <summary>
        /// Mercury keeps no fast-serialized objects of its own for a reader to create; its
        /// calibration summaries are read by ReadDerivedCalSummary.
        /// </summary>
        public CalroVex.CommonComponents.General.FastSerialization.IVeryFastSerializable GetInstance(short objectTypeId)
        {
            return null;
        }
        #endregion

        #region Stacks
        // event record stack is atfer the fact, to make the reconstructed results file as close to the original as possuble
        private Stack<MercuryEventRecord> _eventRecordStack = new Stack<MercuryEventRecord>();


        #endregion

        #region instrument states
        /// <summary>
        /// Starts as Connected; the constructor moves it to Ready for offline access.
        /// </summary>
        private RunState _runState = RunState.Connected;

        /// <summary>
        /// Pairs each Mercury node with its status bar label; the second map keys labels by
        /// property name.
        /// </summary>
        private List<KeyValuePair<IMercuryNode, IStatusBarLabel>> _nodeStatusBarItemMap = new List<KeyValuePair<IMercuryNode, IStatusBarLabel>>();
        private Dictionary<string, IStatusBarLabel> _propertyStatusBarItemMap = new Dictionary<string, IStatusBarLabel>();
        #endregion

        /// <summary>
        /// One-shot pause flag: set by RequestPauseSequence, read and cleared by ContinueSequence.
        /// </summary>
        private bool _pauseSequenceRequest;
        /// <summary>
        /// Order matters: UIHandler is assigned before its Instrument is pointed back at this
        /// object, and the first-chance handler is created before it is subscribed.
        /// </summary>
        public TriosMercuryCommonInstrument(IUIHandler uiHandler, INST_ACCESS instAccess)
        {
            InstAccess = instAccess;


            UIHandler = uiHandler;
            UIHandler.Instrument = this;
            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
            {
            };
            // Exceptions whose message is exactly "Invalid window handle" are skipped; all others
            // are logged at debug level with their stack trace, even if they are caught later.
            _firstChanceExceptionHandler = (sender, args) =>
            {
                if (args.Exception.Message == "Invalid window handle")
                    return;
                _logger.Debug("FIRST CHANCE EXCEPTION: " + args.Exception.StackTrace, exception: args.Exception);
            };

            // keeps track of exceptions which might be handled too
            AppDomain.CurrentDomain.FirstChanceException += _firstChanceExceptionHandler;
            // Offline access has no device to connect to, so the state goes straight to Ready
            // through the RunState property rather than the field.
            if (instAccess.offline)
                RunState = RunState.Ready;
        }

        /// <summary>
        /// Finalizer path: Dispose is called with false.
        /// </summary>
        ~TriosMercuryCommonInstrument()
        {
            Dispose(false);
        }
        #region ICmdConsumer funcs

        /// <summary>
        /// Returns true only for the two commands handled here; any other command returns false so
        /// it can be handled elsewhere. A pause does not stop anything at once: it sets the flag
        /// that the next ContinueSequence call reads, while a resume is passed straight to the
        /// execution service.
        /// </summary>
        public override bool HandleRequest(IRequest request)
        {
            bool bResult = false;
            if (request.Command == "PauseSequence")
            {
                bResult = true;
                RequestPauseSequence();
            }
            if (request.Command == "ResumeSequence")
            {
                bResult = true;
                (TheExecutionService as IExecutionService).ResumeSequence();
            }
            return bResult;
        }
        #endregion

        /// <summary>
        /// Derived instruments that use heat capacity standards override this; the default returns
        /// null, not an empty list.
        /// </summary>
        public virtual List<MercuryHeatCpStandard> GetHeatCpStandards() => null;

        #region Trios Common Network Share File Path support

        #region File Tokens

        /// <summary>
        /// Value of the "runNumber" application preference, converted to text for file tokens.
        /// </summary>
        public string GetRunNumberToken()
        {
            return (MainApp.App as IDocViewApp).Settings.GetPreferenceValue("runNumber").ToString();
        }
        #endregion

        #endregion

        #region IInstrumentCalibrationSupport

        /// <summary>
        /// Gets the list of calibrationSummars that have the IsApplied flag true for the current instrument
        /// </summary>
        /// <returns></returns>
        public List<ICalibrationSummaryBase> GetAppliedCalibrations() => TheCalibrationService.AllCalibrations.Where(x => x.IsApplied).ToList();

        /// <summary>
        /// Images held by integer key.
        /// </summary>
        private Dictionary<int, Image> _images = new Dictionary<int, Image>();

        #endregion
        #region methods to load and save the developer trey file
        /// <summary>
        /// With an empty path the tray comes from the instrument, or from GetDefaultTray with a
        /// result of true when the instrument is not connected; otherwise it comes from a local
        /// file. The data is an Int32 pan count followed by each pan's fast-serialized data, as
        /// SaveTray writes it. On failure, tray may hold the defaults (a pan failed to read), an
        /// empty list (missing source or exception) or the pans that were read (wrong count).
        /// </summary>
        public bool LoadTray(out List<IThermalPan> tray, string path = "")
        {
            tray = new List<IThermalPan>();


            BinaryReader reader;
            FileStream file = null;
            MemoryStream stream = null;
            if (string.IsNullOrEmpty(path))
            {
                // If not default tray and not connected to instrument, use default tray values
                if (!TheMercuryInstrument.IsConnected)
                {
                    // The default tray is returned without the pan count check made at the end.
                    tray = GetDefaultTray();
                    return true;
                }

                MercuryFile getFile = new MercuryFile(TheMercuryInstrument, MercuryKnownFileType.SampleTray);
                // If the read fails, the error is shown, tray stays empty and false is returned.
                if (!TheMercuryInstrument.Cortex.ReadFile(getFile))
                {
                    // Failed to retrieve file from Instrument
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Failed loading tray configuration from the instrument: No tray file found on instrument");
                    return false;
                }
                // The instrument file's bytes are copied into memory so the same reader code
                // serves both sources.
                stream = new MemoryStream(getFile.Data.ToArray());
                reader = new BinaryReader(stream);
            }
            else
            {
                // A missing local file is only logged, not shown to the user.
                if (!File.Exists(path))
                {
                    TheNotificationService.LogDebugMessage("No tray configuration file found");
                    return false;
                }

                // FileShare.Read lets other readers open the file while it is loaded.
                file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read);
                reader = new BinaryReader(file);
            }

            try
            {
                // A new object is passed as the third FastRead argument for each pan.
                object objectManagerHack = new object();
                FastSerializationLog logger = new FastSerializationLog();
                // Leading count written by SaveTray; it sets how many pans are read.
                int i = reader.ReadInt32();
                for (int j = 0; j < i; j++)
                {
                    IThermalPan pan = CreateThermalPan();
                    // One bad pan replaces the whole tray with defaults, and the streams are
                    // closed here because of the early return.
                    if (!pan.FastRead(reader, logger, objectManagerHack))
                    {
                        //Failed to read a pan from the config file, use default
                        tray = GetDefaultTray();
                        if (stream != null)
                            stream.Close();
                        if (file != null)
                            file.Close();
                        return false;
                    }

                    tray.Add(pan);
                }
                TheNotificationService.LogDebugMessage("Successfully loaded tray configuration file");
            }
            catch (Exception e)
            {
                // Any read error leaves an empty list; execution falls through, so the streams are
                // still closed below.
                TheNotificationService.LogDebugMessage("Failed to load tray configuration, loaded empty list. " + e.InnerException);
                tray = new List<IThermalPan>();
            }

            if (stream != null)
                stream.Close();
            if (file != null)
                file.Close();

            // The expected count is MaxPanNumber plus 1 for DMA and plus 2 for other types: a
            // non-DMA instrument with MaxPanNumber 10 needs exactly 12 pans, and 11 pans returns
            // false with those 11 left in tray.
            if (tray.Count == (TheMercuryInstrument.MaxPanNumber + ((TheMercuryInstrument.GetInstrumentType == MercuryInstrumentTypes.DMA) ? 1 : 2)))
                return true;

            // Logs the pan count that was actually read.
            _logger.Debug("Failed to read " + (TheMercuryInstrument.MaxPanNumber + 1).ToString() + " Pans from the tray file.  Loading defualt tray.  Number of pans found: " + tray.Count.ToString());
            return false;
        }

        /// <summary>
        /// Returns false whenever the instrument is not connected, even when saving to a local
        /// path. The layout is an Int32 count followed by each pan's FastWrite output, the form
        /// LoadTray reads back.
        /// </summary>
        public bool SaveTray(List<IThermalPan> tray, string path = "")
        {

            #region Save to instrument
            if (!TheMercuryInstrument.IsConnected)
                return false;

            try
            {
                _logger.Debug("Saving Tray to instrument");

                MemoryStream stream;
                // The using block disposes the MemoryStream before the data is used, but
                // MemoryStream.ToArray still returns the contents of a closed stream.
                using (stream = new MemoryStream())
                {

                    BinaryWriter writer = new BinaryWriter(stream);
                    object objectManagerHack = new object();
                    writer.Write(tray.Count);
                    foreach (IThermalPan pan in tray)
                    {
                        // Each pan writes itself with a null second argument.
                        pan.FastWrite(writer, null);
                    }
                }
                // An empty path sends the bytes to the instrument as its sample tray file; any
                // other path writes a local file.
                if (string.IsNullOrEmpty(path))
                {
                    MercuryFile file = new MercuryFile(MercuryKnownFileType.SampleTray);
                    file.Data.AddRange(stream.ToArray());
                    // A failed write is shown to the user, and false is returned without touching
                    // the local copy.
                    if (!TheMercuryInstrument.Cortex.WriteFile(file))
                    {
                        // Failed to save to instrument, do not update instrumentSampleTray until successfully saved to instrument.
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Failed saving tray configuration file to the instrument");
                        return false;
                    }
                }
                else
                {

                    // The target directory is created when it does not exist.
                    if (!Directory.Exists(Path.GetDirectoryName(path)))
                        Directory.CreateDirectory(Path.GetDirectoryName(path));

                    try
                    {
                        byte[] data = stream.ToArray();
                        // FileMode.Create replaces any existing file at the path.
                        using (FileStream fileout = new FileStream(path, FileMode.Create, FileAccess.Write))
                        {
                            fileout.Write(data, 0, data.Length);
                            fileout.Close();
                        }
                    }
                    catch (Exception e)
                    {
                        // Local write failures are only logged; errors anywhere else in the save
                        // reach the outer catch, which shows a notification.
                        TheNotificationService.LogDebugMessage("Failed to save the tray configuration file locally: " + e.InnerException);
                        return false;
                    }

                }
            }
            catch (Exception e)
            {
                // Failed to save to instrument, do not update instrumentSampleTray until successfully saved to instrument.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 10000, "Failed saving tray configuraiton file due to exception: " + e.InnerException);
                return false;
            }

            #endregion
            return true;
        }
        #endregion

        #region IExecutionServiceErrorDelegate
        /// <summary>
        /// Hook for derived instruments; the base ignores execution service errors.
        /// </summary>
        public virtual void ExecutionServiceError(Exception e) { }
        #endregion

        #region IExecutionServiceInstrumentDelegate
        /// <summary>
        /// No action is taken at segment start.
        /// </summary>
        public void SegmentStart(ISegment uiSegment) { return; }
        #endregion

        #region ITestServiceInstrumentDelegate

        /// <summary>
        /// Start and end hooks for derived instruments; the base does nothing.
        /// </summary>
        public virtual void SequenceStart(ITest test) { return; }
        public virtual void SequenceEnd(ITest test) { return; }
        #endregion

        #region ITestServicePluginDelegate


        /// <summary>
        /// Returns a IInstrumentItemBinaryWritable of preamble
        /// </summary>
        public virtual IInstrumentItemBinaryWritable ProcedurePreamble => null;
        /// <summary>
        /// delegate method called back during test service 'Run' method of instrument
        /// </summary>
        /// <seealso cref="IInstrumentItemBinaryWritable"/>
        public virtual IInstrumentItemBinaryWritable ProcedureEpilogue => null;

        /// <summary>
        /// Creates the preamble used by ProcedurePreambleFromTest
        /// </summary>
        protected virtual MercuryProcedurePreamble CreateProcedurePreamble()
        {
            // Derived instruments override this to supply their own preamble type; the base passes
            // false to the constructor.
            return new MercuryProcedurePreamble(false);
        }

        /// <summary>
        /// Takes a MercuryTest object and returns a MercuryProcedurePreamble object for use in a procedure
        /// </summary>
        /// <param name="test"></param>
        /// <returns></returns>
        public virtual IInstrumentItemBinaryWritable ProcedurePreambleFromTest(ITest test)
        {
            // Fields come from the test, except pan type, which is reset to its default value, and
            // the name, which is a fixed placeholder. The temperature standard is null unless the
            // test's standard is a MercuryTemperatureKCellStandard.
            var p = CreateProcedurePreamble() as MercuryProcedurePreamble;
            p.CheckBox1 = test.CheckBox1;
            p.CheckBox2 = test.CheckBox2;
            p.CheckBox3 = test.CheckBox3;
            p.CheckBox4 = test.CheckBox4;
            p.Test_PanType = default(MercuryPanTypesEnum);
            p.Test_TestType = test.TestType;
            p.Test_TestMode = test.TestMode;
            p.Test_Standard = test.Standard;
            p.Test_Name = "PLACEHOLDER_NAME";
            p.Test_SampleName = test.SampleName;
            p.Test_ProcedureName = test.ProcedureName;
            p.Test_Id = test.Id;
            p.Test_TemperatureStandard = test.Standard as MercuryTemperatureKCellStandard;

            // Two new tests are created and each is filled from the same source by SerializeTo, so
            // Test and OriginalTest are distinct instances.
            ITestService testService = TheTestService as ITestService;
            ITest savedTest = testService.CreateNew();
            ITest savedTest2 = testService.CreateNew();
            test.SerializeTo(savedTest);
            test.SerializeTo(savedTest2);
            p.Test = savedTest;
            p.OriginalTest = savedTest2;

            // Besides building the preamble, this stores the test's file path in _filename on the
            // instrument.
            _filename = test.AbsoluteFilePath;
            p.AbsoluteFilePath = test.AbsoluteFilePath;
            return p;
        }


        #endregion

        /// <summary>
        /// Only sets the flag; the running sequence stops when the next ContinueSequence call reads
        /// it.
        /// </summary>
        public void RequestPauseSequence()
        {
            _pauseSequenceRequest = true;
        }

        /// <summary>
        /// Returns true only when the run file location check passes and no pause is pending. The
        /// flag is cleared on every call, so one request stops one step: with a valid location and
        /// a pending pause this returns false, and the next call returns true.
        /// </summary>
        public virtual bool ContinueSequence(ITest test)
        {
            ushort notificationNumber;
            string prompt;

            bool fileLocationStatus = FileUtils.CheckRunFileLocation(test.AbsoluteFilePath, out notificationNumber, out prompt);

            if (!fileLocationStatus)
            {
                // The dialog, the Incomplete status and the stop run on a background task, so this
                // method returns false at once without waiting for them.
                Task.Factory.StartNew(() =>
                {
                    MainAppNotify.NotifyDialog(NotificationLevel.Critical, notificationNumber, prompt, null);
                    test.Status = MercuryTestStatus.Incomplete;
                    TheNotificationService.LogDebugMessage("Test Status changed to Incomplete from Trios Common Instrument: ContinueSequence ");

                    // DRT and MDA features of the EditPrismView are disabled when the application state changes to EditingRun,
                    // Adding a delay between test (and application state) change "Incomplete" status and stop sequence
                    // allow the updates to be pushed to UI before stopping so that features stay disabled after a sequence successfully stops
                    Thread.Sleep(1000);
                    // Called after the delay so the test's Incomplete status reaches the UI before
                    // the sequence stops.
                    TheExecutionService.ResumeSequence(false);

                });

            }

            var check =  _pauseSequenceRequest ;
            _pauseSequenceRequest = false;
            return fileLocationStatus && !check;
        }

        /// <summary>
        /// Runs on a background task: the main form is disabled on the UI thread, an isothermal
        /// current segment is paused, and a modal message waits for the user. Only after the
        /// message closes is the form enabled again and the execution service told the segment was
        /// dismissed.
        /// </summary>
        public void InitialTemperatureSegmentEncountered(ITest test)
        {
            Task.Factory.StartNew(() =>
            {
                MainApp.App.InvokeForUI(() =>
                {
                    MainApp.App.MainForm.Enabled = false;
                });

                if (TheExecutionService.CurrentSegment.Type == SegmentType.Isothermal)
                {
                    (TheExecutionService.CurrentSegment as IPausableSegment).IsPaused = true;
                }
                // Remaining time is refreshed after the pause, before the prompt is shown.
                test.Procedure.ForceRemainingTimeRefresh();
                // Blocks the background task until the user closes the message box.
                TAMessageBox.Show(MainApp.App.MainForm,
                    Resources.InitialTemperatureSegmentTitle,
                    Resources.InitialTemperatureSegmentPrompt
                    , MessageBoxIcon.Asterisk);

                MainApp.App.InvokeForUI(() =>
                {
                    MainApp.App.MainForm.Enabled = true;
                });

                // usually we would wait until the InitialTemperatureSegmentEncountered code is done
                // executing before entering this function, in this case, because the init model may have
                // been disabled, we have to send it here
                TheExecutionService.InitialTemperatureSegmentDismissed(test);
            });
        }

        /// <summary>
        /// Localized display text for each procedure run status; only these four values have
        /// entries.
        /// </summary>
        private Dictionary<MercuryProcedureRunStatus, string> _procedureRunStatusToString = new Dictionary<MercuryProcedureRunStatus, string>
        {
            { MercuryProcedureRunStatus.Idle, Resources.Idle },
            { MercuryProcedureRunStatus.Posttest, Resources.PostTest },
            { MercuryProcedureRunStatus.Pretest, Resources.PreTest },
            { MercuryProcedureRunStatus.Test, Resources.Test }
        };

        /// <summary>
        /// Localized display text for each procedure end status, covering the errors and user stops
        /// in pretest, test and posttest.
        /// </summary>
        private Dictionary<MercuryProcedureEndStatus, string> _procedureEndStatusToString = new Dictionary<MercuryProcedureEndStatus, string>
        {
            { MercuryProcedureEndStatus.Complete, Resources.Complete },
            { MercuryProcedureEndStatus.Error_in_Posttest, Resources.ErrorInPostTest },
            { MercuryProcedureEndStatus.Error_in_Pretest, Resources.ErrorInPreTest },
            { MercuryProcedureEndStatus.Error_in_Test, Resources.ErrorInTest },
            { MercuryProcedureEndStatus.NotRun, Resources.NotRun },
            { MercuryProcedureEndStatus.Running, Resources.Running },
            { MercuryProcedureEndStatus.User_stopped_in_Posttest, Resources.UserStoppedInPostTest },
            { MercuryProcedureEndStatus.User_stopped_in_Pretest, Resources.UserStoppedInPreTest },
            { MercuryProcedureEndStatus.User_stopped_in_Test, Resources.UserStoppedInTest }
        };

        #region Inst Record File Update
        /// <summary>
        /// Ready()
        /// </summary>
        /// <returns></returns>
        public bool Ready() => _resumed;

        /// <summary>
        /// Procedure, epilogue and preamble of the current run, shared with the derived instrument.
        /// </summary>
        protected IMercuryProcedure _procedure;
        protected MercuryProcedureEpilogue _procedureEpilogue;
        protected MercuryProcedurePreamble _procedurePreamble;

        protected bool NewResultsEventRaised = false;
        private bool _firstInitialized = false;
        private bool _seenSecondTime = false;
        /// <summary>
        /// Value that Ready() returns.
        /// </summary>
        private bool _resumed = false;
        private bool _resuming = false;
        protected int _offset = 0;
        protected int _dataCount = 0;
        protected IResultsZone _zone;
        private bool _previousVideoCaptureOn = false;
        private bool _savingFrames = false;
        /// <summary>
        /// Records from the instrument are queued here, with an event available to signal when
        /// processing is done.
        /// </summary>
        private BlockingCollection<IMercuryRecord> _records;
        private ManualResetEvent _doneProcessingRecordsEvent;
        /// <summary>
        /// Set by ProcedurePreambleFromTest to the test's absolute file path.
        /// </summary>
        protected string _filename;
        #endregion

        private INST_ACCESS _instAccess;
    }
}
