/*
 * Follows the instrument's global page index and turns each new page into a live results file that
 * the rest of the application can subscribe to. The constructor makes sure the needed dictionary
 * entries exist and sets up their subscriptions. EnableDataHandler then hooks page-index changes
 * to onNewPage. A change without the wipe-done bit wipes the current page through wipeOldPage. A
 * change with the bit set and a higher index creates a new ResultsFileAresG2Online in newPage and
 * raises NewOnlineResults and OnZoneAdded. wipeOldPage and newPage share one lock, and the online
 * results object is the state every property reads.
 */
using System;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.DataPump;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.PyThunk;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    public class RealTimeResultFactoryAresG2 : IRealTimeResultFactory
    {
        #region Private Fields

        private readonly ISuperTartDB tart;
        /// <summary>
        /// Dictionary value for the global page index. It is set only in EnableDataHandler, so
        /// onNewPage relies on that call having happened.
        /// </summary>
        private TartValue currPgInd;
        private IResultsFileOnline onlineResults;
        /// <summary>
        /// Highest page index already turned into results; -1 until the first page is handled.
        /// </summary>
        private int lastPgInd;
        private readonly InstrumentType instrType;
        private readonly ITartInstrument tartInstr;

        /// <summary>
        /// Holds the scan callback in a field so the delegate stays referenced for as long as the
        /// factory lives.
        /// </summary>
        private TartWrap.UpdTrig clientScanTrig;
        private IInstrumentPointData pointDataSink;
        private Object lockFlag = new Object();

        /// <summary>
        /// Bit 16 of the page-index value (65536) is a wipe-done flag, and the low 16 bits carry
        /// the page number.
        /// </summary>
        private const int WipeDoneBit = 1 << 16;
        #endregion

        /// <summary>
        /// Creating the factory only registers entries and subscriptions; page changes are not
        /// handled until EnableDataHandler is called.
        /// </summary>
        public RealTimeResultFactoryAresG2(ITartInstrument tartInstr)
        {
            this.tartInstr = tartInstr;
            tart = tartInstr.SuperTart;
            instrType = tartInstr.InstrumentType;
            // Upper limit used by QueryMaxPointsExceeded; callers may change it.
            MaxPointsAllowed = 2000000;
            if (!tart.TartDic.HasKey(TocDef.Tic_AutoInc_GlobalPgInd))
                tart.TartDic.Add(TocDef.Tic_AutoInc_GlobalPgInd);
            if (!tart.TartDic.HasKey(TocDef.Tic_AutoInc_PrevGlobalPgInd))
                tart.TartDic.Add(TocDef.Tic_AutoInc_PrevGlobalPgInd);
            if (!tart.TartDic.HasKey(TocDef.Pgm_wipeDoneG))
                tart.TartDic.Add(TocDef.Pgm_wipeDoneG);
            if (!tart.TartDic.HasKey(TocDef.Pgm_wipeDoneNotifyG))
                tart.TartDic.Add(TocDef.Pgm_wipeDoneNotifyG);

            // Interval 0 is used for the clock values and the page index, whereas the two wipe
            // values use -1.
            tart.SetTimedSubscribe(TocDef.Tic_absoluteTimeG,0);
            tart.SetTimedSubscribe(TocDef.Tic_stepTimeG,0);
            tart.SetTimedSubscribe(TocDef.Tic_AutoInc_GlobalPgInd,0);
            tart.SetTimedSubscribe(TocDef.Pgm_wipeDoneNotifyG,-1); //-1 == always push on change
            tart.SetTimedSubscribe(TocDef.Pgm_wipeDoneG,-1);

            // The wipe values are also registered as receive triggers.
            tart.RegisterRxTrig(TocDef.Pgm_wipeDoneG, 0);
            tart.RegisterRxTrig(TocDef.Pgm_wipeDoneNotifyG, 0);

            lastPgInd = -1;

            //Add dynamic toc used for kep-alive
            if (!tart.TartDic.HasKey(TocDef.Pwr_DataPrepuke1Err_toc))
                tart.TartDic.Add(TocDef.Pwr_DataPrepuke1Err_toc);
            if (!tart.TartDic.HasKey(TocDef.Pwr_DataPrepuke2Err_toc))
                tart.TartDic.Add(TocDef.Pwr_DataPrepuke2Err_toc);
        }

        /// <summary>
        /// Each call adds another onNewPage handler, so calling this more than once makes every
        /// page change be handled more than once.
        /// </summary>
        public void EnableDataHandler()
        {
            currPgInd = tart.TartDic.GetTV(TocDef.Tic_AutoInc_GlobalPgInd);     
            currPgInd.OnValueChanged += onNewPage;

            //Register special InjectionScan with latest update time
            clientScanTrig = ClientScanTrigger;
            tart.SetUpdTrig(TartWrap.UpdType.InjectionScan, clientScanTrig);
        }

        /// <summary>
        /// Returns 1 on every call. When a page is live it first asks the results file to check for
        /// end of test.
        /// </summary>
        private int ClientScanTrigger(IntPtr TcxPtr, int ObjId, int iStart, int iEnd)
        {
            if (onlineResults != null)
                onlineResults.QueryEndTest();
            return 1; // Ready to send
        }

        /// <summary>
        /// LastPoint, LastZone, LastTest and PointCount each return -1 while no page has been
        /// created.
        /// </summary>
        public int LastPoint
        {
            get { return onlineResults != null ? onlineResults.LastPoint : -1; }
        }

        public int LastZone
        {
            get { return onlineResults != null ? onlineResults.Zone.GetInt() : -1; }
        }

        public int LastTest
        {
            get { return onlineResults != null ? onlineResults.PgIndex : -1; }
        }
        public int PointCount
        {
            get { return onlineResults != null ? onlineResults.Pts.GetInt() : -1; }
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

        #region IRealTimeResultFactory Members

        public int MaxPointsAllowed { get; set; }
        /// <summary>
        /// Uses a strict comparison, so exactly MaxPointsAllowed points is not exceeded. With no
        /// page, LastPoint is -1, so this is false for any non-negative limit.
        /// </summary>
        public bool QueryMaxPointsExceeded
        {
            get { return LastPoint > MaxPointsAllowed; }
        }

        #endregion

        /// <summary>
        /// Runs under the same lock as newPage, so a wipe cannot overlap creation of a results
        /// file.
        /// </summary>
        private void wipeOldPage()
        {
            lock (lockFlag)
            {
                // The page time is stamped even when the wipe below is skipped.
                tart.NewPageTime = DateTime.Now;

                // Purge any old references
                if (onlineResults != null)
                {
                    // We might still be uploading waveforms
                    if (!onlineResults.CanWipeData)
                        return;
                    if (onlineResults.IsOnline)
                    {
                        tart.TartDic[TocDef.Pgm_wipeDoneNotifyG].SetValue(-1); //c_wipeDone_wipeStart
                        onlineResults.SetOffline();
                    }
                    // Client data is wiped only when a results file exists and it allows wiping.
                    // With no results file, nothing is purged.
                    tart.WipeClientData();
                }
            }
        }

        /// <summary>
        /// Must run after the matching wipe. onNewPage only calls it once the wipe-done bit is set.
        /// </summary>
        private void newPage(int pgInd)
        {
            MainAppNotify.NotifyNoDialogDebug("RealTimeResultFactoryAresG2.newPage()", null, false);

            InstrControlNotify.NotifyNewData();

            lock (lockFlag)
            {
                // resultsTarget may be null. In that case the procedure is filled in below instead
                // of coming from the target.
                onlineResults = new ResultsFileAresG2Online(resultsTarget, tart, pgInd, instrType);
                onlineResults.PointDataSink = pointDataSink ;

                //Clear pointDataSink
                if (pointDataSink != null)
                    pointDataSink.SetLastWaveformMatrix(null, AresG2PointDataDefs.PointGraphTypeNone);

                onlineResults.OnZoneChange += onlineResults_OnZoneChange;
                if (resultsTarget == null)
                {
                        // read the procedure from the code table
                    Procedure proc = tart.ProcFromCodeTbl();

                    // Use the procedure to create the zones.  Create a default procedure if that has happened
                    if (proc.StepCount > 0)
                    {
                        // A default procedure is created first so that CopyFrom has an object to
                        // copy the code-table steps into.
                        onlineResults.Results.CreateDefaultProcedure();
                        onlineResults.Results.Procedure.CopyFrom(proc);
                    }
                    else
                    {
                        // we didn't get a procedure from the code table, use the default procedure
                        onlineResults.Results.Procedure = tartInstr.ProcedureFactory.CreateDefaultProcedure();
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Informational, 29295, Resources.RealTimeResultFactoryAresG2_newPage_Failed_to_create_procedure);
                    }
                }
                // The target is used for one page only, so later pages fall back to the code-table
                // procedure unless a new target is set.
                resultsTarget = null;

                // Calculation mode is copied before SetOnline so the file goes online with the
                // current setting.
                onlineResults.DataCalcEnabled = DataCalcEnabled;
                onlineResults.SetOnline();

                if (MainApp.App is IHasInstrument)
                {
                    var app = (MainApp.App as IHasInstrument).Instrument as AresG2Instrument;
                    if (app != null && app.Activity == RheologyInstrumentActivity.LevellingCalibration)
                    {
                        // During levelling calibration the procedure is dropped, even if it was
                        // just built from the code table.
                        onlineResults.Results.Procedure = null;
                    }
                }

                if (NewOnlineResults != null)
                {
                    //Test is starting
                    bool bSupressDisplay = lastPgInd == -1 && !IsTestRunning;
                    MainAppNotify.NotifyNoDialogDebug(String.Format("1-RealTimeResultFactoryAresG2.NewOnlineResults not null bSupressDisplay = {0}",
                                                             bSupressDisplay), null, false);
                    if (tartInstr.SuppressData)
                        bSupressDisplay = true;
                    onlineResults.SupressData = bSupressDisplay;//Suppress display of result during ProcSub
                    MainAppNotify.NotifyNoDialogDebug(String.Format("2-RealTimeResultFactoryAresG2.NewOnlineResults not null bSupressDisplay = {0}",
                                                             bSupressDisplay), null, false);
                    NewOnlineResults(this,new NewOnlineResultsEventArgs(onlineResults, bSupressDisplay));
                }

                // The new file is announced as zone 0. Later zones come through
                // onlineResults_OnZoneChange.
                if (OnZoneAdded != null)
                    OnZoneAdded(onlineResults.Results, 0);

            }
        }

        private void onlineResults_OnZoneChange(int iZone)
        {
            if (OnZoneAdded != null)
                OnZoneAdded(onlineResults.Results, iZone);
        }

        public delegate void ResultsChange(ResultsFile rf);

        public delegate void ZoneAdded(ResultsFile rf, int zoneId);



        /// <summary>
        /// Example: value 0x10005 (65541) gives wipeDone true and page 5, so page 5 is created if
        /// lastPgInd is below 5. Value 5 gives wipeDone false, so the old page is wiped. Duplicate
        /// or lower indexes with the bit set are ignored.
        /// </summary>
        private void onNewPage(ITartWrap tw, TocDef tdChng)
        {
            int pgValue = CurrPgInd.GetInt();

            bool wipeDone = (pgValue & WipeDoneBit) == WipeDoneBit;
            int pgInd = pgValue & 0x0FFFF;

            // Page 0 and server-side wraps are ignored entirely, and no value is echoed back for
            // them.
            if (tw.IsServer || pgInd == 0)
                return;

            if (!wipeDone)
            {
                wipeOldPage();
                // The full value, including the flag bit, is written to the previous-page entry
                // and pushed to the server after each step that is handled.
                tart.SetObject(TocDef.Tic_AutoInc_PrevGlobalPgInd, pgValue);
                tart.PushObjectToServer(TocDef.Tic_AutoInc_PrevGlobalPgInd);
            }
            else if (pgInd > lastPgInd)
            {
                newPage(pgInd);
                lastPgInd = pgInd;

                tart.SetObject(TocDef.Tic_AutoInc_PrevGlobalPgInd, pgValue);
                tart.PushObjectToServer(TocDef.Tic_AutoInc_PrevGlobalPgInd);
            }
        }

        public event EventHandler<NewOnlineResultsEventArgs> NewOnlineResults;

        public event ZoneAdded OnZoneAdded;

        private ResultsFile resultsTarget;
        public ResultsFile ResultsTarget
        {
            get { return resultsTarget; }
            set { resultsTarget = value; }
        }

        public IResultsFileOnline ResultsFileOnline
        {
            get { return onlineResults; }
        }


        public TartValue CurrPgInd
        {
            get { return currPgInd; }
        }

        public ResultsFile Results
        {
            get
            {
                return onlineResults == null ? null : onlineResults.Results;
            }
        }

        public bool DataCalcEnabled { get; set; }

        /// <summary>
        /// Returns false when there are no results, no zones, or no events matrix in the last zone.
        /// Otherwise it appends one event row to the last zone.
        /// </summary>
        public bool HandleScriptEvent(int id, EvtSeverity sev, string errStr)
        {
            if ((Results != null) && (Results.Count > 0))
            {
                using (Transaction.On(Results))
                {
                    // The event time is always recorded as 0.
                    double time = 0;
                    ResultsZone zone = Results[Results.Count - 1];
                    if (zone.InstrumentEvents != null)
                    {
                        ResultsMatrix events = zone.InstrumentEvents;
                        events.AddPoint();

                        // Being that this is a script event, we won't be able to tell the real time of the event, so the zone time is all we have
                        int lastIdx = events.PointCount - 1;
                        events.SetValue(VariableConstants.TimeSeconds, lastIdx, time);
                        events.SetValue(VariableConstants.EventId, lastIdx, id);
                        events.SetValue(VariableConstants.EventDescription, lastIdx, errStr);
                        return true;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Shows the given file unsuppressed by raising NewOnlineResults directly. It always
        /// returns true.
        /// </summary>
        public bool TransferResults(IResultsFileOnline rfTransfer)
        {
            rfTransfer.SupressData = false;
            NewOnlineResults(this, new NewOnlineResultsEventArgs(rfTransfer,false));

            MainAppNotify.NotifyNoDialog(NotificationLevel.Informational, 29294, Resources.Notify_TransferData);

            return true;
        }
    }

    /// <summary>
    /// Carries the new results file and whether its display should be suppressed.
    /// </summary>
    public class NewOnlineResultsEventArgs : EventArgs
    {
        private readonly IResultsFileOnline onlineResults;

        public bool SupressDisplay;
        public IResultsFileOnline OnlineResults
        {
            get { return onlineResults; }
        }

        public NewOnlineResultsEventArgs(IResultsFileOnline onlineResults,bool supressDisplay)
        {
            this.onlineResults = onlineResults;
            this.SupressDisplay = supressDisplay;
        }
    }

}
