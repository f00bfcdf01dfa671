/*
 * Turns changes of the instrument's operator page value into online results files and announces
 * them. The constructor makes sure the page keys exist in the tart dictionary and subscribes them
 * to periodic updates. EnableDataHandler then routes each change of the operator page to
 * ProcessNewPage. ProcessNewPage splits the value into a 16-bit page index and a wipe-done flag:
 * it either wipes client data, or opens a newer page through NewPage, then echoes the raw value
 * back to the server page. NewPage runs under lockFlag, retires the previous online file, wraps a
 * one-shot ResultsTarget or a fresh file, decides whether processing starts now or is deferred
 * until TransferResults, and raises NewOnlineResults and OnZoneAdded.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG3.DataPump;
using CalroVex.Rheology.ARES.InstrumentAresG3.DataPump;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using Thread = System.Threading.Thread;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
      /// <summary>
      /// Carries the new online file and whether its display is suppressed. SupressDisplay is a
      /// public field, so any handler can overwrite it.
      /// </summary>
      public class NewOnlineResultsEventArgs : EventArgs
  {
    private readonly IResultsFileOnline onlineResults;
    public bool SupressDisplay;
    
    public IResultsFileOnline OnlineResults
    {
      get
      {
        return onlineResults;
      }
    }

    public NewOnlineResultsEventArgs(IResultsFileOnline onlineResults, bool supressDisplay)
    {
      this.onlineResults = onlineResults;
      SupressDisplay = supressDisplay;
    }
  }

    public class RealTimeResultFactoryAresG3 : IRealTimeResultFactory
    {
        private readonly ISuperTartDB tart;
        private TartValue currPgInd;
        /// <summary>
        /// The property getters read this without taking lockFlag; it is replaced only inside
        /// NewPage under the lock.
        /// </summary>
        private volatile IResultsFileOnline onlineResults;
        /// <summary>
        /// A value of -1 means no page has been opened yet. NewPage uses it to decide whether to
        /// process data and whether to suppress display.
        /// </summary>
        private int lastPgInd;
        private readonly InstrumentType instrType;
        private readonly ITartInstrument tartInstr;
        private readonly IMainApp mainApp;

        private readonly INotifyable2 logger;
        private IInstrumentPointData pointDataSink;

        public IResultsFileOnline ResultsFileOnline => onlineResults;

        /// <summary>
        /// Serialises WipeOldPage and NewPage, so a wipe cannot interleave with building a new
        /// online file.
        /// </summary>
        private readonly object lockFlag = new();

        /// <summary>
        /// Bit 16 sits just above the 16-bit page index. For example, 0x10005 means page 5 with the
        /// wipe done, while 0x00005 means page 5 still needs a wipe.
        /// </summary>
        public const int WipeDoneBit = 0x10000;
        private readonly bool blockDataHandler = false;


    /// <summary>
    /// Keys are added only when missing, so no key is registered twice. Four ids are put on the
    /// Period0300 timed subscription before any handler is attached.
    /// </summary>
    public RealTimeResultFactoryAresG3(ITartInstrument tartInstr, IMainApp theMainApp, INotifyable2 logger)
        {
            mainApp = theMainApp;
            this.logger = logger;
            this.tartInstr = tartInstr;
            tart = tartInstr.SuperTart;
            instrType = tartInstr.InstrumentType;
            IsInitialized = false;
            if (!tart.TartDic.HasKey(TartIdNumbers.TocTiOperPageG)) tart.TartDic.Add(TartIdNumbers.TocTiOperPageG);
            if (!tart.TartDic.HasKey(TartIdNumbers.TocTiServPageG)) tart.TartDic.Add(TartIdNumbers.TocTiServPageG);
            tart.SetTimedSubscribe(TartIdNumbers.TocTiZonePointIndG, (int)TrigSub.Period0300);
            tart.SetTimedSubscribe(TartIdNumbers.TocTiZonePointCnt, (int)TrigSub.Period0300);
            tart.SetTimedSubscribe(TartIdNumbers.TocTiZoneCGTo0, (int)TrigSub.Period0300);
            tart.SetTimedSubscribe(TartIdNumbers.TocTiOperPageG, (int)TrigSub.Period0300);
            lastPgInd = -1;
            if (!tart.TartDic.HasKey(TartIdNumbers.TocAppSetupPointData))
				tart.TartDic.Add(TartIdNumbers.TocAppSetupPointData);
            if (!tart.TartDic.HasKey(TartIdNumbers.TocScopeProcPageG))
                tart.TartDic.Add(TartIdNumbers.TocScopeProcPageG);
        }

        /// <summary>
        /// Each call adds another handler to the same TartValue, so calling it twice would process
        /// every page change twice. CurrPgInd stays null until this runs.
        /// </summary>
        public void EnableDataHandler()
        {
            currPgInd = tart.TartDic.GetTV(TartIdNumbers.TocTiOperPageG);
            currPgInd.OnValueChanged += (tw, _) =>
            {
                // The page number is read from currPgInd, while the sender only supplies IsServer.
                int pageVal = currPgInd.GetInt();
                bool isServer = tw.IsServer;

                ProcessNewPage(pageVal, isServer);
            };
        }

        public bool IsInitialized { get; private set; }

        public int LastPoint
        {
            get { return onlineResults?.LastPoint0 ?? -1; }
        }

        /// <summary>
        /// Adds the two zone counters together, and returns -1 when no online file exists;
        /// PointCount works the same way.
        /// </summary>
        public int ZoneCount
        {
            get { return onlineResults != null ? onlineResults.Zone0.GetInt() + onlineResults.Zone1.GetInt() : -1; }
        }
        public int LastTest
        {
            get { return onlineResults?.PgIndex ?? -1; }
        }

        public int PointCount
        {
            get
            {
                return onlineResults != null
                    ? onlineResults.PointCount0.GetInt() + onlineResults.PointCount1.GetInt()
                    : -1;
            }
        }

        public bool IsTestRunning
        {
            get { return tartInstr.RunState == RunState.Running; }
        }

        public IInstrumentPointData PointDataSink
        {
            get { return pointDataSink; }
            set { pointDataSink = value; }
        }
        private void WipeOldPage()
        {
            // NewPageTime is stamped even when there is nothing to wipe. Client data is wiped only
            // after an existing online file has been taken offline.
            lock (lockFlag)
            {
                tart.NewPageTime = DateTime.Now;
                if (onlineResults != null)
                {
                    if (onlineResults.IsOnline) onlineResults.SetOffline();
                    tart.WipeClientData();
                    logger.NotifyNoDialogDebug("WipeOldPage() Client data wiped.");
                }
            }
        }

        private void NewPage(int pgInd, Task<Stopwatch> localExperimentExecutionTimeStopwatchPromise)
        {
            // Runs before lockFlag is taken.
            InstrControlNotify.NotifyNewData();
        lock (lockFlag)
            {
                // A preset ResultsTarget is used for this page only.
                // ClearReferenceToPreviousResults nulls it below, so later pages get a fresh
                // ResultsFileAresG3 unless a new target is assigned.
                IResultsFile target = CreateResultsFileIfResultsTargetNull();

                // The old file is taken offline before its reference is overwritten by the new
                // one.
                if (onlineResults != null && onlineResults.IsOnline)
                {
                    onlineResults.SetOffline();
                }

                onlineResults = new ResultsFileAresG3Online(target, tart, pgInd);
                pointDataSink?.SetLastWaveformMatrix(null, AresG3PointDataDefs.PointGraphTypeNone);
                ClearReferenceToPreviousResults();

                // The flag is copied once when the page is created, so later changes to
                // DataCalcEnabled do not reach the current file through this class.
                onlineResults.DataCalcEnabled = DataCalcEnabled;

                // Filled only while still MinValue, because WipeOldPage normally sets it first.
                if (IsTestRunning && tart.NewPageTime == DateTime.MinValue) tart.NewPageTime = DateTime.Now;

                bool bRun = lastPgInd != -1 || IsTestRunning; // if firsttime through and test isn't running no data processing

                if (blockDataHandler) bRun = false;
                // Example: at start-up the first page arrives while idle, so lastPgInd is -1 and
                // IsTestRunning is false. bRun is then false and the data is marked unprocessed
                // until TransferResults releases it.
                if (bRun)
                {
                    onlineResults.DataWipeFlag = true;
                    onlineResults.UnprocessedData = false;
                    // The promise passed in is completed by ProcessNewPage with a started
                    // Stopwatch only after NewPage has returned.
                    onlineResults.SetOnline(true, localExperimentExecutionTimeStopwatchPromise);
                    }
                else
                {
                    logger.NotifyNoDialog(NotificationLevel.Information, (ushort)29297,
                        "Data not processed at start up");
                    onlineResults.UnprocessedData = true;
                }
                IsInitialized = true;

                // In rate-control activity the procedure is cleared on the results. The cast
                // requires Results to implement IResultsFileMain; otherwise the exception reaches
                // ProcessNewPage's catch.
                if (mainApp is IHasInstrument hasInstrument && hasInstrument.Instrument is AresG3Instrument { Activity: RheologyGeneral.RheologyInstrumentActivity.RateControl })
                {
                  ((IResultsFileMain)onlineResults.Results).SetProcedure(null);
                }

                if (NewOnlineResults != null)
                {
                  bool isTestRunning = IsTestRunning;
                  bool firstTime = lastPgInd == -1;
                  // && binds tighter than ||. With SuppressData false, a first page while idle
                  // gives true, and a later page gives false.
                  bool supressData = tartInstr.SuppressData || firstTime && !isTestRunning;
                  onlineResults.SupressData = supressData;
                  
                  logger.NotifyNoDialogDebug(
                    $"RealTimeResultFactoryAresG3.NewPage(): Suppress Data set to {supressData}. Tart suppress data {tartInstr.SuppressData}, First time through: {firstTime}, Test running: {isTestRunning}");
                  NewOnlineResults(this, new NewOnlineResultsEventArgs(onlineResults, supressData));
                }

                // Raised for zone 0 on every new page, after NewOnlineResults.
                OnZoneAdded?.Invoke(onlineResults.Results, 0);
            }
        }

        private IResultsFile CreateResultsFileIfResultsTargetNull()
        {
            IResultsFile target = resultsTarget ?? new ResultsFileAresG3();
            return target;
        }

        private void ClearReferenceToPreviousResults()
        {
            resultsTarget = null;
        }

        /// <summary>
        /// Stays -1 until NewPage first completes without throwing.
        /// </summary>
        public int LastPageIndex
        {
            get { return lastPgInd; }
        }

        /// <summary>
        /// Server updates and page index 0 only mark the factory initialised. An index that is not
        /// above lastPgInd and already has the wipe bit set is ignored.
        /// </summary>
        public void ProcessNewPage(int newPage, bool isServer)
        {
            int pgInd = newPage & 0xffff;

            if (isServer  || pgInd == 0)
			{
                IsInitialized = true;
            }
            else
            {

                // The page needs wiping when the wipe-done bit is clear.
                bool pageWipe = (newPage & WipeDoneBit) == 0;

                if (pageWipe)
                {
                    WipeOldPage();
                    // Echoes the raw value, flag bit included, to the server page.
                    PushHostPageToInstrument(newPage);
                }

                else if (pgInd > lastPgInd)
                {
                    // Created before NewPage so the online file can await the execution-time
                    // stopwatch that is supplied once the page is recorded and pushed.
                    TaskCompletionSource<Stopwatch> localExperimentExecutionTimeStopwatchPromise = new();

                    try
                    {
                        NewPage(pgInd, localExperimentExecutionTimeStopwatchPromise.Task);
                        // Recorded only after NewPage succeeds. On failure the index is not
                        // recorded, so a later change to the same page number can open it again.
                        lastPgInd = pgInd;
                        PushHostPageToInstrument(newPage);
                        localExperimentExecutionTimeStopwatchPromise.TrySetResult(Stopwatch.StartNew());
                    }
                    catch (Exception ex)
                    {
                        logger.NotifyNoDialogDebug($"RealTimeResultFactoryAresG3.ProcessNewPage(): opening page {pgInd} failed: {ex}");
                        // Cancels the task so anything awaiting the stopwatch observes
                        // cancellation instead of a result.
                        localExperimentExecutionTimeStopwatchPromise.TrySetCanceled();
                    }
                }
            }
        }

        /// <summary>
        /// Writes the value into the server-page entry and then pushes that entry to the server.
        /// </summary>
        private void PushHostPageToInstrument(int hostPage)
        {
            tart.SetObject(TartIdNumbers.TocTiServPageG, hostPage);
            tart.PushObjectToServer(TartIdNumbers.TocTiServPageG);

            logger.NotifyNoDialogDebug(string.Format("RealTimeResultFactoryAresG2 Pushed host page 0x{0:X}", hostPage));
        }

        /// <summary>
        /// A single-use base file for the next page, cleared by NewPage after it is used.
        /// </summary>
        private IResultsFile resultsTarget;

        public IResultsFile ResultsTarget
        {
            get { return resultsTarget; }
            set { resultsTarget = value; }
        }

        public delegate void ResultsChange(IResultsFile rf);

        public delegate void ZoneAdded(IResultsFile rf, int zoneId);

        public event EventHandler<NewOnlineResultsEventArgs> NewOnlineResults;

        public event ZoneAdded OnZoneAdded;

        #region IResultsMonitor Members

        public TartValue CurrPgInd
        {
            get { return currPgInd; }
        }

        public IResultsFile Results
        {
            get { return onlineResults == null ? null : onlineResults.Results; }
        }

        public bool DataCalcEnabled { get; set; }

        /// <summary>
        /// These two return 0 rather than -1 when there is no online file.
        /// </summary>
        public int DataZoneCount => onlineResults?.DataZoneCount ?? 0;
        public long DataProcessed => onlineResults?.DataProcessed ?? 0;

        #endregion
        #region IResultsFileLive Members

        /// <summary>
        /// Starts processing deferred data without a stopwatch promise, clears suppression, and
        /// re-announces the file with display enabled. Always returns true.
        /// </summary>
        public bool TransferResults(IResultsFileOnline rfTransfer)
        {
            if (rfTransfer.UnprocessedData)
            {
                logger.NotifyNoDialog(NotificationLevel.Information, (ushort)29298,
                    "Processing deferred data");
                rfTransfer.UnprocessedData = false;
                rfTransfer.SetOnline(false, null);
            }

        rfTransfer.SupressData = false;
            NewOnlineResults(this, new NewOnlineResultsEventArgs(rfTransfer, false));
        logger.NotifyNoDialog(NotificationLevel.Information, (ushort)29294, Resources.Notify_TransferData);
            return true;
        }

        #endregion
    }
}
