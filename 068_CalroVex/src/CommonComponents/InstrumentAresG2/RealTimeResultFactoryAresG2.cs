/*
 * Keeps a page handshake with the instrument through Tart values and turns each accepted page into
 * a new online results file. The constructor makes sure the page keys exist and subscribes to
 * them. EnableDataHandler then hooks the page-index change handler and a scan trigger, so it must
 * run before any page is processed. Each page message goes through ProcessNewPage, which, under a
 * lock, feeds a state machine (Startup, Ready, WaitingForInstrument, Running, Error) held in
 * lastPageState and lastPageIndex. Accepted pages wipe old client data or build a results file,
 * raise NewOnlineResults and OnZoneAdded, and echo the message back through the server page.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;

using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.RheologyGeneral;

using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.InstrumentAresG2.DataPump;
using CalroVex.Utils;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;

using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class RealTimeResultFactoryAresG2 : IRealTimeResultFactory
    {        
        private readonly ISuperTartDB tart;
        /// <summary>
        /// The page-index Tart value, captured by EnableDataHandler; its change handler reads the
        /// new message from it.
        /// </summary>
        private TartValue currPgInd;
        private IResultsFileOnline onlineResults;
        /// <summary>
        /// The low 16 bits of the last page message the state machine accepted or recorded; the
        /// Startup, Ready, Waiting and Error handlers compare each new message against it.
        /// </summary>
        private int lastPageIndex;
        /// <summary>
        /// Current handshake state; it is read and written only under newPageLock, by
        /// ProcessNewPage and OnInstrumentIdle.
        /// </summary>
        private NewPageState lastPageState;
        private readonly InstrumentType instrType;
        private readonly ITartInstrument tartInstr;
        private readonly IMainApp mainApp;
        private readonly INotifyable2 logger;

        /// <summary>
        /// Holds the scan-trigger delegate passed to SetUpdTrig, so the delegate stays referenced
        /// for as long as the factory lives.
        /// </summary>
        private TartWrap.UpdTrig clientScanTrig;

        private IInstrumentPointData pointDataSink;

        #region LogHeaders
        private const string WipeOldPageLogHeader = ClassLogHeader + @"WipeOldPage: ";

        private const string NewPageLogHeader = ClassLogHeader + "NewPage: ";

        private const string CreateResultsFileLogHeader = ClassLogHeader + "CreateResultsFileIfResultsTargetNull: ";

        private const string TrySetOnlineProcLogHeader = ClassLogHeader + "TrySetOnlineProcedureFromInstrument: ";

        private const string ClearReferenceLogHeader = ClassLogHeader + "ClearReferenceToPreviousResults: ";

        // Masks below must be consistent with those defined on instrument program.
        public const int WipeDoneBit = 1 << 16;
        private const string HandleStartupStateLogHeader = ClassLogHeader + "HandleStartupState: ";
        private const string HandleErrorStateLogHeader = ClassLogHeader + "HandleErrorState: ";
        private const string ClassLogHeader = @"RealTimeResultFactoryAresG2.";
        private const string ProcessNewPageLogHeader = ClassLogHeader + "ProcessNewPage: ";
        private const string HandleReadyStateLogHeader = ClassLogHeader + "HandleReadyState: ";
        private const string HandleWaitingStateLogHeader = ClassLogHeader + "HandleWaitingForInstrumentState: ";
        private const string HandleRunningStateLogHeader = ClassLogHeader + "HandleRunningState: ";
        /// <summary>
        /// Format template with two placeholders, filled in HandleRunningState with the last page
        /// index and the raw page message.
        /// </summary>
        private static readonly string InvalidPageLogTemplate = HandleRunningStateLogHeader
                                                                    + Resources.InvalidNewPageLogMessage;
        #endregion LogHeaders

        /// <summary>
        /// Results file supplied by the caller for the next page to fill; NewPage uses it once,
        /// then ClearReferenceToPreviousResults sets it back to null.
        /// </summary>
        private IResultsFile resultsTarget;

        public IResultsFileOnline ResultsFileOnline => onlineResults;

        /// <summary>
        /// The starting state and index let a caller resume the handshake mid-sequence; by default
        /// it starts in Startup with index 0.
        /// </summary>
        public RealTimeResultFactoryAresG2(ITartInstrument tartInstr, IMainApp theMainApp, INotifyable2 logger, NewPageState startingPageState = NewPageState.Startup, int startingPageIndex = 0)
        {
            this.mainApp = theMainApp;
            this.logger = logger;
            this.tartInstr = tartInstr;
            tart = tartInstr.SuperTart;
            instrType = tartInstr.InstrumentType;
            lastPageState = startingPageState;
            lastPageIndex = startingPageIndex;

            // Default limit used by QueryMaxPointsExceeded.
            MaxPointsAllowed = 2000000;
            // The four page keys are added only when missing, so a shared dictionary that already
            // has them is left alone.
            if (!tart.TartDic.HasKey(TocDef.TV_HOST_PAGE)) tart.TartDic.Add(TocDef.TV_HOST_PAGE);
            if (!tart.TartDic.HasKey(TocDef.TV_SERVER_PAGE)) tart.TartDic.Add(TocDef.TV_SERVER_PAGE);
            if (!tart.TartDic.HasKey(TocDef.TV_PAGE_INDEX)) tart.TartDic.Add(TocDef.TV_PAGE_INDEX); 
            if (!tart.TartDic.HasKey(TocDef.TV_PAGE_UPDT)) tart.TartDic.Add(TocDef.TV_PAGE_UPDT);
            // The page-update and page-index values get a different subscribe argument from the
            // state, time and host-page values, and they also get receive triggers.
            tart.SetTimedSubscribe(TocDef.TQ_CONTROL_STATE, 0);
            tart.SetTimedSubscribe(TocDef.TQ_TIME, 0);
            tart.SetTimedSubscribe(TocDef.TV_HOST_PAGE, 0); 
            tart.SetTimedSubscribe(TocDef.TV_PAGE_UPDT, -1);
            tart.SetTimedSubscribe(TocDef.TV_PAGE_INDEX, -1);
            tart.RegisterRxTrig(TocDef.TV_PAGE_INDEX, 0);
            tart.RegisterRxTrig(TocDef.TV_PAGE_UPDT, 0);
            if (!tart.TartDic.HasKey(TocDef.TS_SCR_SCAN_COUNT_P)) tart.TartDic.Add(TocDef.TS_SCR_SCAN_COUNT_P);
            if (!tart.TartDic.HasKey(TocDef.TS_WAVE_STATS_COUNT_P)) tart.TartDic.Add(TocDef.TS_WAVE_STATS_COUNT_P);
        }

        /// <summary>
        /// The handler reads the new message from currPgInd rather than from the change arguments,
        /// and processes it only when this Tart instance is a client.
        /// </summary>
        public void EnableDataHandler()
        {
            currPgInd = tart.TartDic.GetTV(TocDef.TV_PAGE_INDEX);
            currPgInd.OnValueChanged += (tw, tdChng) =>
            {
                if (tw.IsServer)
                {
                    logger.NotifyNoDialogDebug($"{ClassLogHeader}OnNewPageReceived: Can't process new page value. Tart instance is not configured as client.");
                    return;
                }

                ProcessNewPage(currPgInd.GetInt());
            };

            // Registers ClientScanTrigger under trigger id 13; the delegate is kept in
            // clientScanTrig.
            clientScanTrig = new TartWrap.UpdTrig(ClientScanTrigger);
            tart.SetUpdTrig(13, clientScanTrig);
        }

        /// <summary>
        /// Asks the current online results to check for end of test on each scan update and always
        /// returns 1; it does nothing while no page has been created.
        /// </summary>
        private int ClientScanTrigger(IntPtr TcxPtr, int ObjId, int iStart, int iEnd)
        {
            if (onlineResults != null) onlineResults.QueryEndTest();
            return 1;
        }

        /// <summary>
        /// These counters all return -1 until the first page creates onlineResults.
        /// </summary>
        public int LastPoint => (onlineResults != null ? onlineResults.LastPoint : -1);
        public int LastZone => (onlineResults != null ? onlineResults.Zone.GetInt() : -1);
        public int LastTest => (onlineResults != null ? onlineResults.PgIndex : -1);
        public int PointCount => (onlineResults != null ? onlineResults.Pts.GetInt() : -1);
        public bool IsTestRunning => tartInstr.RunState == RunState.Running;
        public IInstrumentPointData PointDataSink { get => pointDataSink; set => pointDataSink = value; }

        public delegate void ResultsChange(IResultsFile rf);
        public event EventHandler<NewOnlineResultsEventArgs> NewOnlineResults;
        public delegate void ZoneAdded(IResultsFile rf, int zoneId);
        public event ZoneAdded OnZoneAdded;

        public int MaxPointsAllowed { get; set; }
        /// <summary>
        /// Is false before the first page, because LastPoint is then -1; with the default limit it
        /// turns true at point 2000001.
        /// </summary>
        public bool QueryMaxPointsExceeded => LastPoint > MaxPointsAllowed;

        /// <summary>
        /// Called from HandleReadyState before the instrument confirms the wipe; it stamps the
        /// new-page time on every call, even when there is nothing to wipe.
        /// </summary>
        private void WipeOldPage()
        {
            tart.NewPageTime = DateTime.Now;
            if (onlineResults != null)
            {
                // Only results that are still online get the page-update value reset to -1 and are
                // set offline; results already offline skip this step.
                if (onlineResults.IsOnline)
                {
                    tart.TartDic[TocDef.TV_PAGE_UPDT].SetValue(-1);
                    onlineResults.SetOffline();
                    logger.NotifyNoDialogDebug($"{WipeOldPageLogHeader}Found online results - setting prior results offline.");
                }
                else
                {
                    logger.NotifyNoDialogDebug($"{WipeOldPageLogHeader}Found prior online results - already set offline.");
                }

                // Client data is wiped only when a previous online results object exists.
                tart.WipeClientData();
                logger.NotifyNoDialogDebug($"{WipeOldPageLogHeader}Client data wiped.");                
            }
            else
            {
                logger.NotifyNoDialogDebug($"{WipeOldPageLogHeader}No online results found.");
            }
        }

        /// <summary>
        /// Builds the online results for page pgInd and announces them. testRunning, together with
        /// newPageFirstTimeThrough, decides whether the display is suppressed.
        /// </summary>
        private void NewPage(int pgInd, bool testRunning)
        {
            logger.NotifyNoDialogDebug(
                NewPageLogHeader
                + $"Creating new page. "
                + $"New page index: 0x{pgInd:X}. "
                + $"Old page index: 0x{lastPageIndex:X}. "
                + $"Instrument run state: {tartInstr.RunState}.");
                        
            InstrControlNotify.NotifyNewData();

            // Either the caller's ResultsTarget or a fresh ResultsFileAresG2, so a caller-supplied
            // file receives this page's data.
            var resultsTarget = CreateResultsFileIfResultsTargetNull();

            onlineResults = new ResultsFileAresG2Online(resultsTarget, tart, pgInd,
                                instrType, mainApp) {PointDataSink = pointDataSink};

            // Resets the sink's last waveform to the none graph type, so the new page does not
            // show the previous page's waveform.
            if(pointDataSink != null)
                pointDataSink.SetLastWaveformMatrix(null, AresG2PointDataDefs.PointGraphTypeNone);

            onlineResults.OnZoneChange += onlineResults_OnZoneChange;

            // Tests the field, not the local: a procedure is pulled from the instrument only when
            // no caller file was supplied. This must run before ClearReferenceToPreviousResults
            // nulls the field.
            if (this.resultsTarget == null)
            {
                TrySetOnlineProcedureFromInstrument(onlineResults);
            }

            // Clearing here means the next page builds a new results file unless a caller sets
            // ResultsTarget again.
            ClearReferenceToPreviousResults();

            onlineResults.DataCalcEnabled = DataCalcEnabled;
            onlineResults.SetOnline();

            // In single-frequency sweep activity, the procedure set above is dropped from the
            // results.
            if (mainApp is IHasInstrument instrApp
                && instrApp.Instrument is AresG2Instrument tartyInstr
                && tartyInstr.Activity == RheologyInstrumentActivity.SingleFrequencySweepTestRunning)
            {
                onlineResults.Results.SetProcedure(null);
                logger.NotifyNoDialogDebug($"{NewPageLogHeader}Manual oscillation mode detected. Clearing procedure.");
            }

            // The suppress decision is computed only when there is a subscriber. Example: first
            // page ever and no test running gives suppressData true even when
            // tartInstr.SuppressData is false.
            if (NewOnlineResults != null)
            {
                var suppressData = tartInstr.SuppressData || (newPageFirstTimeThrough && !testRunning);
                onlineResults.SupressData = suppressData;

                logger.NotifyNoDialogDebug(
                    $"{NewPageLogHeader}" +
                    $"Last page index: 0x{lastPageIndex:X}. " +
                    $"Test running: {testRunning}. " +
                    $"Tart suppress data: {tartInstr.SuppressData}." +
                    $"Suppressing data display: {suppressData}");

                NewOnlineResults(this, new NewOnlineResultsEventArgs(onlineResults, suppressData));              
            }
            // Zone 0 is reported for every new page; later zones come through
            // onlineResults_OnZoneChange.
            OnZoneAdded?.Invoke(onlineResults.Results, 0);
        }

        /// <summary>
        /// Returns the field's value unchanged when set; it never assigns the field, so the later
        /// null check in NewPage still sees whether a caller file existed.
        /// </summary>
        private IResultsFile CreateResultsFileIfResultsTargetNull()
        {
            var resultsTarget = this.resultsTarget;
            
            if (resultsTarget == null)
            {
                resultsTarget = new ResultsFileAresG2();
                logger.NotifyNoDialogDebug($"{CreateResultsFileLogHeader}resultsTarget is null. Created new ResultsFileAresG2 to store online results.");
            }
            else
            {
                logger.NotifyNoDialogDebug($"{CreateResultsFileLogHeader}Previous results found assigned to resultsTarget. Using previous results to store online results.");
            }

            return resultsTarget;
        }

        /// <summary>
        /// Copies the procedure from the instrument's code table when it has steps. Otherwise it
        /// installs the factory's default procedure and posts an information notice.
        /// </summary>
        private void TrySetOnlineProcedureFromInstrument(IResultsFileOnline onlineResults)
        {
            logger.NotifyNoDialogDebug($"{TrySetOnlineProcLogHeader}No prior results found. Setting procedure from Tart code table.");
            var proc = tart.ProcFromCodeTbl();
            var stepCount = proc.StepCount;

            if (stepCount > 0)
            {
                onlineResults.Results.CreateDefaultProcedure();
                onlineResults.Results.Procedure.CopyFrom(proc);
                logger.NotifyNoDialogDebug($"{TrySetOnlineProcLogHeader}Found procedure with {stepCount} steps. Copying procedure to online results.");
            }
            else
            {
                // An empty code-table procedure (0 steps) falls back to a default procedure, so
                // the results always hold a procedure after this call.
                onlineResults.Results.SetProcedure(((IHasProcedureFactory) tartInstr).ProcedureFactory.CreateDefaultProcedure());
                logger.NotifyNoDialog(NotificationLevel.Information, (ushort) 29295,
                    Resources.RealTimeResultFactoryAresG2_newPage_Failed_to_create_procedure);
            }
        }

        /// <summary>
        /// Always leaves resultsTarget null; the return is only which of the two log lines is
        /// written.
        /// </summary>
        private void ClearReferenceToPreviousResults()
        {
            var clearedPreviousResults = resultsTarget != null;
            resultsTarget = null;
            if(clearedPreviousResults)
                logger.NotifyNoDialogDebug($"{ClearReferenceLogHeader}Cleared pre-existing value from resultsTarget.");
            else
            {
                logger.NotifyNoDialogDebug($"{ClearReferenceLogHeader}resultsTarget is null: no results to clear.");
            }
        }

        /// <summary>
        /// Forwards zone changes of the current online results as OnZoneAdded, using its Results
        /// file.
        /// </summary>
        private void onlineResults_OnZoneChange(int iZone)
        {
            if (OnZoneAdded != null) OnZoneAdded(onlineResults.Results, iZone);
        }

        public IResultsFile ResultsTarget
        {
            get => resultsTarget;
            set => resultsTarget = value;
        }

        /// <summary>
        /// Moves to Ready from any state except Error, so only a new page message can leave Error.
        /// The lock keeps this from racing a page being processed.
        /// </summary>
        public void OnInstrumentIdle()
        {
            lock (newPageLock)
            {
                if (lastPageState != NewPageState.Error)
                {
                    lastPageState = NewPageState.Ready;
                }
            }
        }

        /// <summary>
        /// True until the first ProcessNewPage call; NewPage uses it to suppress display of a page
        /// that arrives while no test is running.
        /// </summary>
        private bool newPageFirstTimeThrough = true;

        private readonly object newPageLock = new object();

        /// <summary>
        /// Serialises page handling so state and index change atomically, and returns the resulting
        /// state and index.
        /// </summary>
        public (NewPageState newPageState, int newPageIndex) ProcessNewPage(int newPage)
        {
            (NewPageState newPageState, int newPageIndex) newPageStatus;
            
            lock (newPageLock)
            {
                newPageStatus = HandleNewPageState(newPage);
                // Cleared after the first message of any kind, even one that created no page.
                newPageFirstTimeThrough = false;
                return newPageStatus;
            }
        }

        /// <summary>
        /// Dispatches on the current state; each handler returns the new state and index, which it
        /// has also stored in the fields.
        /// </summary>
        private (NewPageState newPageState, int newPageIndex) HandleNewPageState(int pageMessage)
        {
            switch (lastPageState)
            {
                case NewPageState.Startup:
                    return HandleStartupState(pageMessage);
                case NewPageState.Ready:
                    return HandleReadyState(pageMessage);
                case NewPageState.WaitingForInstrument:
                    return HandleWaitingForInstrumentState(pageMessage);
                case NewPageState.Running:
                    return HandleRunningState(pageMessage);
                case NewPageState.Error:
                    return HandleErrorState(pageMessage);
                default:
                    throw new InvalidOperationException($"Unexpected new page state: {lastPageState}.");
            }
        }

        /// <summary>
        /// A raw 0 means a reset, giving Ready with index 0. A message with the wipe bit clear
        /// gives Error. Anything else is treated as in Ready.
        /// </summary>
        private (NewPageState newPageState, int newPageIndex) HandleStartupState(int pageMessage)
        {
            if (pageMessage == 0)
            {
                logger.NotifyNoDialogDebug(@"RealTimeResultFactoryAresG2.HandleStartupState: Received 0 at startup. Has the instrument rebooted? Transition to Ready.");
                lastPageIndex = 0;
                lastPageState = NewPageState.Ready;
                return (lastPageState, lastPageIndex);
            }
            // Example: 0x00007 has bit 16 clear, so wipeBit is true, and the state becomes Error
            // with index 7.
            var (wipeBit, newPageHost) = UnpackPageMessage(pageMessage);
            if (wipeBit)
            {
                logger.NotifyNoDialogDebug($"RealTimeResultFactoryAresG2.HandleStartupState: Received wipe request in startup state. Transitioning to Error. Page message: 0x{pageMessage:X}.");
                lastPageState = NewPageState.Error;
                lastPageIndex = newPageHost;
                return (lastPageState, lastPageIndex);
            }
            
            logger.NotifyNoDialogDebug($"RealTimeResultFactoryAresG2.HandleStartupState: Received expected page flag state in startup state: 0x{pageMessage:X}. Handling as Ready.");
            // Compared against the index passed to the constructor, 0 by default.
            return HandleReadyState(pageMessage);
        }

        /// <summary>
        /// Error is left only by a changed page index with bit 16 clear, which is handled as Ready
        /// and so starts a wipe. A changed index with bit 16 set just records the index.
        /// </summary>
        private (NewPageState newPageState, int newPageIndex) HandleErrorState(int pageMessage)
        {
            var (wipeBit, newPageHost) = UnpackPageMessage(pageMessage);
            if (newPageHost != lastPageIndex)
            {
                // Ready sees the same lastPageIndex, so the changed index and clear bit lead it to
                // WipeOldPage and WaitingForInstrument.
                if (wipeBit)
                {
                    logger.NotifyNoDialogDebug(
                        $"{HandleErrorStateLogHeader}Handling page message 0x{pageMessage:X} as ready.");
                    return HandleReadyState(pageMessage);
                }
                logger.NotifyNoDialogDebug($@"RealTimeResultFactoryAresG2.HandleErrorState: Received invalid page change in error state: 0x{pageMessage:X}. Expected a new handshake request, but wipe flag is set. Staying in error state. Updating page index.");
                lastPageIndex = newPageHost;
            }

            return (lastPageState, lastPageIndex);
        }

        /// <summary>
        /// Splits a message into a flag that is true when WipeDoneBit (bit 16) is clear and the
        /// page index in bits 0-15. Example: 0x10005 gives (false, 5); 0x00005 gives (true, 5).
        /// </summary>
        private (bool wipeBit, int newPageHost) UnpackPageMessage(int pageMessage)
        {
            var wipeBit = (pageMessage & WipeDoneBit) == 0;
            var newPageHost = pageMessage & 0xFFFF;
            return (wipeBit, newPageHost);
        }

        /// <summary>
        /// A changed index with bit 16 clear wipes and waits for the instrument. A changed index
        /// with bit 16 set creates the page at once. The same index with bit 16 clear and a nonzero
        /// message is an Error.
        /// </summary>
        private (NewPageState newPageState, int newPageIndex) HandleReadyState(int pageMessage)
        {
            var (wipeBit, newPageHost) = UnpackPageMessage(pageMessage);

            if (newPageHost != lastPageIndex)
            {
                // Example: lastPageIndex 4, message 0x00005 wipes old data, stores index 5, goes
                // to WaitingForInstrument and echoes 0x00005 to the server page.
                if (wipeBit)
                {
                    logger.NotifyNoDialogDebug(
                        $"{HandleReadyStateLogHeader}Wipe bit not set - wiping prior results.");
                    WipeOldPage();
                    lastPageIndex = newPageHost;
                    lastPageState = NewPageState.WaitingForInstrument;
                    logger.NotifyNoDialogDebug($"{HandleReadyStateLogHeader}Set last page index to 0x{newPageHost:X}.");
                    PushHostPageToInstrument(pageMessage);                    
                }
                else
                {
                    // Run state is sampled once, so the page creation and the next state agree. A
                    // test not yet running leaves the state at WaitingForInstrument.
                    var testRunning = IsTestRunning;
                    NewPage(newPageHost, testRunning);
                    lastPageIndex = newPageHost;
                    lastPageState = testRunning ? NewPageState.Running : NewPageState.WaitingForInstrument;
                    logger.NotifyNoDialogDebug($"{HandleReadyStateLogHeader}Set last page index to 0x{newPageHost:X}.");
                    PushHostPageToInstrument(pageMessage);
                }
            }
            else if(wipeBit && (pageMessage != 0))
            {
                // A raw 0 is excluded, so a repeated zero message in Ready changes nothing.
                logger.NotifyNoDialogDebug(
                    $"{ClassLogHeader}HandleReadyState: Received invalid page wipe request from Ready state: " +
                    $"Page message received 0x{pageMessage:X}. Transitioning to Error.");
                lastPageState = NewPageState.Error;
            }
            return (lastPageState, lastPageIndex);
        }

        /// <summary>
        /// After a wipe this waits for the same index with bit 16 set. Any other index is an Error,
        /// and the same index with bit 16 still clear is ignored.
        /// </summary>
        private (NewPageState newPageState, int newPageIndex) HandleWaitingForInstrumentState(int pageMessage)
        {
            var (wipeBit, newPageHost) = UnpackPageMessage(pageMessage);
            // Example: waiting on index 5, message 0x00006 records 6 and goes to Error.
            if (newPageHost != lastPageIndex)
            {
                logger.NotifyNoDialogDebug($"{ClassLogHeader}HandleWaitingForInstrumentState: Received invalid page request from Waiting state: " +
                                  $"Page message received: 0x{pageMessage:X}. Updating page index. Transition to Error.");
                lastPageIndex = newPageHost;
                lastPageState = NewPageState.Error;
            }
            else if (!wipeBit)
            {
                // Example: waiting on index 5, message 0x10005 creates page 5, echoes 0x10005 and
                // enters Running.
                var testRunning = IsTestRunning;
                NewPage(newPageHost, testRunning);
                PushHostPageToInstrument(pageMessage);
                if (!testRunning)
                {
                    logger.NotifyNoDialogDebug($@"RealTimeResultFactoryAresG2.HandleWaitingForInstrumentState: Expected instrument status to be running, but found {tartInstr.RunState} instead.");
                }
                // Running is entered even when the instrument is not running; that case is only
                // logged.
                lastPageState = NewPageState.Running;
            }

            return (lastPageState, lastPageIndex);
        }
        
        /// <summary>
        /// In Running, any message with bit 16 clear goes to Error and raises an error notice. A
        /// new index with bit 16 set only updates the index.
        /// </summary>
        private (NewPageState newPageState, int newPageIndex) HandleRunningState(int pageMessage)
        {
            var (wipeBit, newPageHost) = UnpackPageMessage(pageMessage);
            if (wipeBit)
            {
                this.logger.NotifyNoDialog(NotificationLevel.Error, (ushort)29296,
                    string.Format(InvalidPageLogTemplate, lastPageIndex, pageMessage));
                lastPageState = NewPageState.Error;
                lastPageIndex = newPageHost;
            }
            else if (newPageHost != lastPageIndex)
            {
                logger.NotifyNoDialogDebug($@"RealTimeResultFactoryAresG2.HandleRunningState: Unexpected page update while running a test: 0x{pageMessage:X}. Updating page index, remaining in running state.");

                lastPageIndex = newPageHost;
            }
            return (lastPageState, lastPageIndex);
        }

        /// <summary>
        /// Writes the raw message, flag included, to the server page value and pushes it, so the
        /// instrument sees which message was accepted.
        /// </summary>
        private void PushHostPageToInstrument(int hostPage)
        {
            tart.SetObject(TocDef.TV_SERVER_PAGE, hostPage);
            tart.PushObjectToServer(TocDef.TV_SERVER_PAGE);
            logger.NotifyNoDialogDebug($"{ClassLogHeader}PushHostPageToInstrument: " +
                              $"Pushed host page value to instrument - 0x{hostPage:X}.");
        }

        public TartValue CurrPgInd => currPgInd;

        /// <summary>
        /// Null until the first page creates online results.
        /// </summary>
        public IResultsFile Results
        {
            get
            {
                if(onlineResults == null)
                    return null;
                return onlineResults.Results;
            }
        }

        public bool DataCalcEnabled { get; set; }
        
        /// <summary>
        /// Appends a row with time 0, the event id and the text to the instrument-event matrix of
        /// the last zone, inside a transaction. It returns true only when that row was written.
        /// </summary>
        public bool HandleScriptEvent(int id, EvtSeverity sev, string errStr)
        {
            // No results, an empty results file or a last zone without an event matrix all return
            // false.
            if (Results != null && Results.Count > 0)
                using (Transaction.On(Results))
                {
                    double time = 0;
                    var z = Results[Results.Count - 1];
                    if (z.InstrumentEvents != null)
                    {
                        var matrix = z.InstrumentEvents;
                        matrix.AddPoint();
                        var iPt = matrix.PointCount - 1;
                        matrix.SetValue(Variables.VariableConstants.TimeSeconds, iPt, time, FromExperiment.No);
                        matrix.SetValue(Variables.VariableConstants.EventId, iPt, id, FromExperiment.No);
                        matrix.SetValue(Variables.VariableConstants.EventDescription, iPt, errStr,
                            FromExperiment.No);
                        return true;
                    }
                }

            return false;
        }

        /// <summary>
        /// Announces an existing online results object to subscribers with display suppression off,
        /// then posts an information notice; it always returns true.
        /// </summary>
        public bool TransferResults(IResultsFileOnline rfTransfer)
        {
            rfTransfer.SupressData = false;
            NewOnlineResults(this, new NewOnlineResultsEventArgs(rfTransfer, false));
            MainAppNotify.NotifyNoDialog(NotificationLevel.Information, (ushort) 29294,
                Resources.Notify_TransferData);
            return true;
        }
    }
    
    /// <summary>
    /// Carries the online results of a new page and whether subscribers should hold back displaying
    /// its data.
    /// </summary>
    public class NewOnlineResultsEventArgs : EventArgs
    {
        private readonly IResultsFileOnline onlineResults;
        public bool SupressDisplay;

        public NewOnlineResultsEventArgs(IResultsFileOnline onlineResults, bool supressDisplay)
        {
            this.onlineResults = onlineResults;
            SupressDisplay = supressDisplay;
        }

        public IResultsFileOnline OnlineResults
        {
            get => onlineResults;
        }
    }
}
