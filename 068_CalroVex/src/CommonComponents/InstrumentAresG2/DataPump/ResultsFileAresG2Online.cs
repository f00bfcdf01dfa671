/*
 * Streams live measurement records from an instrument's TART database into a results file while a
 * test runs. Handlers subscribed in SetOnline react to changes in the flat-data index and
 * zone-count TART values. They drive processFlatPoints, which reads records in chunks inside a
 * results transaction and hands each one to readFlatPoint. readFlatPoint starts a new results zone
 * through addZone when a record carries a higher test id, and otherwise sends standard points to
 * addDataObjects, events to addTartEvent and other record types to gap tracking. addZone builds
 * lzf, the per-zone decoding plan that addDataObjects walks to unpack each packed buffer into
 * matrix columns, scalars, creep recovery values and waveform attachments. Rows that return the
 * retry code wait in flatDataRetry for PatchData and PatchResend, while QueryEndTest and
 * TickleEndState are polled to decide when to go offline.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Threading;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2.DataPump
{
    public partial class ResultsFileAresG2Online : IResultsFileOnline
    {
        public delegate void PointChange(int iPt);
        /// <summary>
        /// Signature of OnZoneChange, which addZone raises with the id of the zone it has just
        /// created.
        /// </summary>
        public delegate void ZoneChange(int iZone);
        #region members
        /// <summary>
        /// Source of every record, zone record, scalar and waveform object read here; the TocDef
        /// keys registered in initTartValues live in its TartDic.
        /// </summary>
        private readonly ISuperTartDB tart;
        /// <summary>
        /// Target file; zones are appended to it and the last zone (Results.Count - 1) always
        /// receives new points, events and images.
        /// </summary>
        private readonly IResultsFile results;
        /// <summary>
        /// Per-zone option from addZone; on DMA instruments it negates the gap values read in
        /// addDataObjects.
        /// </summary>
        private bool geomInvert = false;
        /// <summary>
        /// Per-zone option from addZone; on DMA it negates force, velocity and displacement values
        /// and flips the sign of the preload written as a scalar.
        /// </summary>
        private bool preloadDn = false;

        /// <summary>
        /// Guards SetOnline and SetOffline so the TART change handlers are attached at most once
        /// and detached only when attached.
        /// </summary>
        private bool isOnline;
        private int currZoneColCnt;
        /// <summary>
        /// Flat record indices whose read returned the retry code -10; PatchData drops those that
        /// now read and PatchResend asks the server for the rest.
        /// </summary>
        private readonly List<int> flatDataRetry = new List<int>();
        /// <summary>
        /// Decoding plan for the current zone, rebuilt by addZone: one ZoneFormat per field, in the
        /// byte order of a data record, with time first.
        /// </summary>
        private readonly List<ZoneFormat> lzf = new List<ZoneFormat>();
        private readonly int pgIndex;

        /// <summary>
        /// Id of the zone currently being filled; starts at -1, so the first record with any test
        /// id of 0 or more opens a zone.
        /// </summary>
        private int currZoneId;
        /// <summary>
        /// Next flat record index to read; processFlatPoints advances it, and QueryEndTest and
        /// TickleEndState compare it with the record count.
        /// </summary>
        private int currFlatPtId;
        /// <summary>
        /// -1 until the first flat-value change latches the first good flat index; SetOnline resets
        /// it so a new run latches again.
        /// </summary>
        private int firstFlatPtId;
        /// <summary>
        /// Set by zoneCountChng when the newest zone record is the end-test control; QueryEndTest
        /// then starts draining and finishing.
        /// </summary>
        private bool bEndFlag;

        /// <summary>
        /// Moves PreData -&gt; FirstData -&gt; PostData per zone; FirstData marks the first
        /// standard point, which writes the "at start" scalars and creep recovery setup.
        /// </summary>
        private dataStateFlag dataState;

        private ProcedureType currProcType;
        private int currRampType;

        /// <summary>
        /// Waveform kind chosen in addZone from the toggle and solver type codes present; None
        /// means no per-point waveform matrix is built.
        /// </summary>
        private WaveType waveType;

        /// <summary>
        /// Raw zone option bits from the zone record, tested by hasOption; bits 4-15 also give the
        /// minimum image interval in seconds.
        /// </summary>
        private UInt16 zoneOpt;
        /// <summary>
        /// Second option byte; a value of 1 makes handleDMAMeasureAgain latch the first
        /// displacement of the zone as the DMA offset.
        /// </summary>
        private Byte zoneOpt2;
        private readonly InstrumentType instrType;
        /// <summary>
        /// True from the first point of a recovery zone until the recorded stress falls below
        /// recoveryFrac of its starting value, when the recovery time offset is stored once.
        /// </summary>
        private bool recoveryTimeFind;
        /// <summary>
        /// Threshold on recTorque / oldTransStress; for example a start of 100 followed by 70
        /// (0.70) keeps searching and 60 (0.60) stores that point's time.
        /// </summary>
        private const double recoveryFrac = 0.6321205588285577d;
        /// <summary>
        /// For DMA the recovery decision comes from the zone's ramp type, latched on the first
        /// point of each creep zone, not from the control word bit used on other instruments.
        /// </summary>
        private bool dmaRecoveryFlag = false;
        /// <summary>
        /// Displacement subtracted from every DMA ARCL_DISPLACEMENT value; reset to 0 on the first
        /// zone and latched by handleDMAMeasureAgain.
        /// </summary>
        private double dmaDisplOffset;

        private readonly IMainApp mainApp;

        /// <summary>
        /// Counts consecutive TickleEndState calls that found no new records; reset by SetOnline
        /// and SetOffline.
        /// </summary>
        private int tickleCount;
        /// <summary>
        /// TickleEndState reports true on the 10th idle tick; QueryEndTest takes the object offline
        /// only once the count exceeds it.
        /// </summary>
        private const int tickleTrigger = 10;
        /// <summary>
        /// Size of zoneRecBuf, the type-code list filled by GetFlatDataRow for each zone.
        /// </summary>
        private const int MAXZONERECORDS = 2000;
        /// <summary>
        /// Size of dataRecBuf, the packed values of one record that addDataObjects reads by byte
        /// offset.
        /// </summary>
        private const int MAXDATAFLOATS = 200;
        /// <summary>
        /// Upper bound on the index span processed in one transaction; processFlatPoints loops
        /// until it catches up.
        /// </summary>
        private const int maxProcessPts = 2000;

        /// <summary>
        /// True for creep and recovery ramps (see isCreepFlag); enables tracking of stress,
        /// displacement, velocity and time per point.
        /// </summary>
        private bool creepFlag;
        /// <summary>
        /// Last stress, displacement, velocity and time of the previous non-recovery point; the
        /// first point of a recovery zone uses them to extrapolate the recovery displacement.
        /// </summary>
        private double creepLastStress;
        private double oldTransStress;
        private double creepLastDisp;
        private double creepLastVel;
        private double creepLastTime;
        /// <summary>
        /// Zone start time from the zone record, used as the end of the extrapolation interval for
        /// recovery displacement.
        /// </summary>
        private double zoneStartTime;

        /// <summary>
        /// Set only for JAM zones; it supplies the zone type list and splits each record into
        /// SubPtCnt sub-points, otherwise null.
        /// </summary>
        private ITartDataRemap dataRemapper;

        /// <summary>
        /// Time of the last image attachment; set to a fixed past time on every zone change so the
        /// first image of a zone is not throttled.
        /// </summary>
        private DateTime lastImageTime;
        private bool cameraOn;
        /// <summary>
        /// Minimum milliseconds between image attachments, set per zone from zoneOpt; 0 means a
        /// single image and then capture turns off.
        /// </summary>
        private int minImageTime = 1000;

        /// <summary>
        /// Event id whose text comes from parseScriptEvent rather than from the TART event string.
        /// </summary>
        private const int scriptEventId = 1920;
        /// <summary>
        /// Bit in a script event id that routes the event to the Jam subsystem; the remaining bits
        /// form the JamTestId.
        /// </summary>
        private const int JamScriptBit = 4096;
        #endregion

        #region ctors
        /// <summary>
        /// Sets the instrument type on the results file and registers the TART values needed before
        /// SetOnline; currZoneId -1 and firstFlatPtId -1 mean no zone opened and no first flat
        /// index latched.
        /// </summary>
        public ResultsFileAresG2Online(IResultsFile rf, ISuperTartDB tart, int pgIndex, InstrumentType instrType, IMainApp theMainApp)
        {
            mainApp = theMainApp;
            this.pgIndex = pgIndex;
            this.tart = tart;
            this.instrType = instrType;
            isOnline = false;
            results = rf;
            results.InstrumentType = instrType;
            currZoneId = -1;
            currFlatPtId = 0;
            firstFlatPtId = -1;

            // Must run before SetOnline, whose handler subscriptions read the Zone, FirstFlatPt
            // and LastFlatPt entries added here.
            initTartValues();

            dataState = dataStateFlag.None;
        }

        /// <summary>
        /// Registers each TocDef used by the convenience properties, only if absent, so the
        /// dictionary lookups there find an entry; calling it again adds no duplicates.
        /// </summary>
        public void initTartValues()
        {
            //this might be needed prior to calling SetOnline()
            if (!tart.TartDic.HasKey(TocDef.TD_POINTS))
                tart.TartDic.Add(TocDef.TD_POINTS);
            if (!tart.TartDic.HasKey(TocDef.TD_RCNT))
                tart.TartDic.Add(TocDef.TD_RCNT);
            if (!tart.TartDic.HasKey(TocDef.TD_ZCNT))
                tart.TartDic.Add(TocDef.TD_ZCNT);
            if (!tart.TartDic.HasKey(TocDef.TD_DISPOSE_F))
                tart.TartDic.Add(TocDef.TD_DISPOSE_F);
            if (!tart.TartDic.HasKey(TocDef.TD_DISPOSE_L))
                tart.TartDic.Add(TocDef.TD_DISPOSE_L);
            if (!tart.TartDic.HasKey(TocDef.TD_PERM_FLAT_FIRST))
                tart.TartDic.Add(TocDef.TD_PERM_FLAT_FIRST);
            if (!tart.TartDic.HasKey(TocDef.TD_PERM_FLAT_LAST))
                tart.TartDic.Add(TocDef.TD_PERM_FLAT_LAST);
        }
        #endregion

        #region properties
        /// <summary>
        /// Receiver of the latest waveform matrix per point; when null, waveforms are only attached
        /// to points when the WaveOn option is set.
        /// </summary>
        public IInstrumentPointData PointDataSink
        {
            get { return pointDataSink; }
            set { pointDataSink = value; }
        }

        public int PgIndex
        {
            get { return pgIndex; }
        }
        public bool SupressData { get; set; }

        /// <summary>
        /// Always true for this online source.
        /// </summary>
        public bool CanWipeData
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Attaches the zone-count and both flat-index handlers, resets the flat cursor, end flag,
        /// tickle count and retry list, then loads the file from the TART; a second call while
        /// online does nothing.
        /// </summary>
        public void SetOnline()
        {
            MainAppNotify.NotifyNoDialogDebug("ResultsFileAresG2Online.SetOnline()");

            if (IsOnline == false)
            {
                isOnline = true;
                Zone.OnValueChanged += zoneCountChng;
                FirstFlatPt.OnValueChanged += flatValueChanged;
                LastFlatPt.OnValueChanged += flatValueChanged;
                firstFlatPtId = -1;
                currFlatPtId = 0;
                bEndFlag = false;

                tickleCount = 0;
                // The results object must be a ResultsFileAresG2 for the FromTart call that
                // follows, otherwise the cast throws.
                flatDataRetry.Clear();

                ((ResultsFileAresG2)Results).FromTart(tart, mainApp);
            }
        }

        /// <summary>
        /// Detaches the handlers only if online, but always resets the tickle count and turns image
        /// capture off.
        /// </summary>
        public void SetOffline()
        {
            MainAppNotify.NotifyNoDialogDebug("ResultsFileAresG2Online.SetOffline()");

            if (isOnline == true)
            {
                isOnline = false;
                Zone.OnValueChanged -= zoneCountChng;
                FirstFlatPt.OnValueChanged -= flatValueChanged;
                LastFlatPt.OnValueChanged -= flatValueChanged;
            }
            tickleCount = 0;
            CameraCapture = false;
        }

        /// <summary>
        /// Polled to decide whether the test is complete; returns true only when it has just gone
        /// offline.
        /// </summary>
        public bool QueryEndTest()
        {
            if (bEndFlag && IsOnline)
            {
                int recCnt = Records.GetInt();
                // Retries the pending rows first; if any still fail, PatchResend asks the server
                // to resend them.
                bool res = PatchData();

                if (!res)
                    PatchResend();

                // Finishes only when every record has been consumed (record count equals the flat
                // cursor) and no retries remain; for example 500 records with currFlatPtId 500 and
                // an empty retry list go offline.
                if (recCnt == currFlatPtId && res == true)
                {
                    SetOffline();
                    return true;
                }
                else if (recCnt > currFlatPtId)
                {
                    // More records than consumed: drain them now so a later poll can finish.
                    while (!processFlatPoints())
                    {
                    }
                }
            }
            else if (tickleCount > tickleTrigger)
            {
                // Without an end flag, the test is treated as ended after more than tickleTrigger
                // idle ticks.
                SetOffline();
                return true;
            }


            return false;
        }

        /// <summary>
        /// Counts a tick only while no new records exist beyond the flat cursor; the count is not
        /// reset here when records arrive.
        /// </summary>
        public bool TickleEndState()
        {
            int recCnt = Records.GetInt();

            if (recCnt == currFlatPtId)
            {
                tickleCount++;

                // True only on the exact tick that reaches the trigger; later ticks return false
                // but keep counting.
                if (tickleCount == tickleTrigger)
                    return true;
            }

            return false;
        }
        #endregion

        #region IResultsFileOnline
        /// <summary>
        /// true if currently reading data from TART DB and populating the corresponding data grids
        /// </summary>
        public bool IsOnline
        {
            get { return isOnline; }
        }
        #endregion

        #region convenience properties
        /// <summary>
        /// The predefined TART zone value associated with TD_ZCNT TOC (0x0F40).
        /// </summary>
        public TartValue Zone
        {
            // Each convenience property returns null if the dictionary entry is not a TartValue,
            // since it uses the as cast.
            get { return tart.TartDic[TocDef.TD_ZCNT] as TartValue; }
        }

        /// <summary>
        /// The predefined TART zone value associated with TD_POINTS TOC (0x0F3E).
        /// </summary>
        public TartValue Pts
        {
            get { return tart.TartDic[TocDef.TD_POINTS] as TartValue; }
        }

        /// <summary>
        /// The predefined TART zone value associated with TD_RCNT TOC (0x0F41).
        /// </summary>
        public TartValue Records
        {
            get { return tart.TartDic[TocDef.TD_RCNT] as TartValue; }
        }

        /// <summary>
        /// The predefined TART zone value associated with TD_PERM_FLAT_FIRST TOC (0x0f4B).
        /// </summary>
        public TartValue FirstGoodPt
        {
            get { return tart.TartDic[TocDef.TD_PERM_FLAT_FIRST] as TartValue; }
        }

        /// <summary>
        /// The predefined TART zone value associated with TD_PERM_FLAT_LAST TOC (0x0F4C).
        /// </summary>
        public TartValue LastGoodPt
        {
            get { return tart.TartDic[TocDef.TD_PERM_FLAT_LAST] as TartValue; }
        }

        /// <summary>
        /// The predefined TART zone value associated with TD_DISPOSE_F TOC (0x0F4D).
        /// </summary>
        public TartValue FirstFlatPt
        {
            get { return tart.TartDic[TocDef.TD_DISPOSE_F] as TartValue; }
        }

        /// <summary>
        /// The predefined TART zone value associated with TD_DISPOSE_L TOC (0x0F4E).
        /// </summary>
        public TartValue LastFlatPt
        {
            get { return tart.TartDic[TocDef.TD_DISPOSE_L] as TartValue; }
        }   

        /// <summary>
        /// Reads the current DISPOSE_L value as an int.
        /// </summary>
        public int LastPoint
        {
            get { return LastFlatPt.GetInt(); }
        }

        /// <summary>
        /// Raised at the end of addZone, inside its results transaction, with the new zone id.
        /// </summary>
        public event ZoneChange OnZoneChange;

        public IResultsFile Results
        {
            get { return results; }
        }

        /// <summary>
        /// When true, readFlatPoint adds the available calculated variables to the newest zone once
        /// its first standard point exists.
        /// </summary>
        public bool DataCalcEnabled { get; set; }
        #endregion

        #region events

        /// <summary>
        /// Handler for both flat-index TART values; the first call latches the start index, and
        /// only a DISPOSE_L change with a last good index of 0 or more triggers reading.
        /// </summary>
        private void flatValueChanged(ITartWrap tw, TocDef tdChng)
        {
            int fp = tart.FlatFirstGoodIx;
            int lp = tart.FlatLastGoodIx;

            // Latch once per online session: the cursor starts at the first good flat index
            // instead of 0.
            if (firstFlatPtId == -1)
            {
                firstFlatPtId = fp;
                currFlatPtId = firstFlatPtId;
            }
            if (tdChng == TocDef.TD_DISPOSE_L)
            {
                if (lp >= 0)
                {
                    // Reads chunk after chunk until the cursor reaches the last good index, then
                    // retries any rows that returned the retry code.
                    while (!processFlatPoints())
                    {
                    }
                    PatchData();
                 }
            }
        }
        #endregion

        #region privates
        private IInstrumentPointData pointDataSink;
        /// <summary>
        /// Reads at most maxProcessPts+1 rows from currFlatPtId inside one results transaction and
        /// returns true once the cursor is at or past the last good flat index. For example, with
        /// cursor 0 and last 4500, the calls cover 0..2000, 2001..4001 and 4002..4500, leaving the
        /// cursor at 4501.
        /// </summary>
        private bool processFlatPoints()
        {
            int retInd = currFlatPtId;
            int last = tart.FlatLastGoodIx;
            int remainder = last - currFlatPtId;
            // A short remainder runs to the last good index; a long one is capped at maxProcessPts
            // beyond the cursor.
            int chunkEnd = remainder > maxProcessPts ? currFlatPtId + maxProcessPts : last;
            bool isAnythingAdded = false;

            if (currFlatPtId <= chunkEnd)
            {
                // Throws if a results transaction cannot be started, so callers loop only when the
                // file accepts transactions.
                if (results.StartTransaction() != -1)
                {
                    bool transBegins = false;
                    try
                    {
                        transBegins = true;
                        for (int i = currFlatPtId; i <= chunkEnd; i++)
                        {
                            int ret = readFlatPoint(i);

                            // -10 counts as read, but its index is queued for retry; a result
                            // above 0 is a normal row, and any other result stops the chunk early.
                            if (ret == -10)
                                flatDataRetry.Add(i);
                            else if (ret > 0)
                                isAnythingAdded = true;
                            else
                                break;

                            // Records the last index handled so the cursor resumes right after it.
                            retInd = i;
                        }
                        // At most one image per chunk, attached to the last point of the newest
                        // zone.
                        if (isAnythingAdded)
                            addImage();

                        results.EndTransaction();
                    }
                    catch (Exception ex)
                    {
                        // Logs and closes the transaction; the cursor still moves past the last
                        // index handled before the exception.
                        Trace.TraceError("processFlatPoints() ex at point " + retInd + ": " + ex.Message);
                        if (transBegins)
                        {
                            results.EndTransaction();
                        }
                    }
                }
                else
                    throw new TartDBExeception(TartDBResult.TersTxInProgress);

                currFlatPtId = retInd + 1;
            }

            // True means caught up; the while loops in the callers stop on this.
            return currFlatPtId >= last;
        }

        /// <summary>
        /// Re-reads a queued row into the shared buffers and returns true only when GetFlatDataRow
        /// returns 1; the row is not passed to the zone or point code here.
        /// </summary>
        private bool retryFlatPoint(int ind)
        {
            int ret = -10;

            double time = 0;
            int testId = 0;
            Byte dataType = new Byte();
            int valueBits = 0;
            int dataCnt = 0;

            ret = tart.GetFlatDataRow(ind, out testId, out dataType, out time, out valueBits, dataRecBuf, out dataCnt, zoneRecBuf);

            bool isAdded = ret == 1;

            return isAdded;
        }


        /// <summary>
        /// Reads one flat row, opens a new zone if its test id is higher than the current one,
        /// routes the row by record type and returns the raw read code (1 for success, -10 for
        /// retry, others for stop).
        /// </summary>
        private int readFlatPoint(int ind)
        {
            int ret = -10;

            double time = 0;
            int testId = 0;
            Byte dataType = new Byte();
            int valueBits = 0;
            int dataCnt = 0;

            ret = tart.GetFlatDataRow(ind, out testId, out dataType, out time, out valueBits, dataRecBuf, out dataCnt, zoneRecBuf);

            // A retry code still goes through the zone and point handling below with whatever the
            // buffers hold.
            bool isAdded = ret == 1 || ret == -10;

            if (isAdded)
            {
                // Check for Zone Change....
                if (testId > currZoneId)
                {
                    // Builds the new zone; for JAM tests the remapper supplies both the type list
                    // and the sub-point split of each record.
                    ZoneRec zr = tart.GetZone(testId);
                    DateTime zoneTime = DateTime.FromFileTime(zr.FileTime);
                    if (zr.TestType == (int)AresTestID.JAM)
                    {
                        dataRemapper = new MultiWaveRemap(instrType, tart, zoneRecBuf);

                        int zoneCnt = dataRemapper.ZoneBuf.Length;
                        addZone(zoneCnt, testId, zr, dataRemapper.ZoneBuf);
                    }
                    else
                    {
                        dataRemapper = null;
                        // Non-JAM zones take their type count from dataCnt / 4; for example a
                        // dataCnt of 48 gives 12 type codes.
                        int zoneCnt = dataCnt / 4;
                        addZone(zoneCnt, testId, zr, zoneRecBuf);
                    }
                    // Makes the first image of the new zone due immediately.
                    lastImageTime = new DateTime(2000, 1, 1);
                    // Evaluated after addZone has set the zone's procedure and ramp type.
                    creepFlag = isCreepFlag(currProcType, currRampType);
                    dataState = dataStateFlag.PreData;
                }

                TartDataRecType dataRecordType = AresG2ID.DataRecordType(dataType);

                if (dataRecordType == TartDataRecType.StdPt)
                {
                    // The first standard point moves PreData to FirstData, the second to PostData,
                    // so the first-point scalars are written only for that point.
                    if (dataState == dataStateFlag.PreData)
                        dataState = dataStateFlag.FirstData;
                    else if (dataState == dataStateFlag.FirstData)
                        dataState = dataStateFlag.PostData;

                    // A JAM record expands into SubPtCnt points, each remapped from the same
                    // buffer; all share the current dataState.
                    if (dataRemapper != null)
                    {
                        for (int i = 0; i < dataRemapper.SubPtCnt; i++)
                            addDataObjects(dataRemapper.RemapData(i, dataRecBuf), dataRecordType);
                    }
                    else
                        addDataObjects(dataRecBuf, dataRecordType);

                    // Any open data gap is closed at this standard point.
                    querylogDataEvent(ind);
                }
                else if (dataRecordType == TartDataRecType.EventPt)
                {
                    // Events are stored in the zone's InstrumentEvents matrix, not as data points.
                    addTartEvent(dataRecBuf);
                }
                else
                {
                    // Any other record type opens a gap at this index if none is open.
                    setDataGap(ind, dataRecordType);
                }

                // Runs for every record read while the zone is still in FirstData, which lasts
                // until its second standard point.
                if (dataState == dataStateFlag.FirstData)
                {
                    if (DataCalcEnabled)
                    {
                        try
                        {
                            //calc vars 
                            ((IResultsFileMain)Results)[((IResultsFileMain)Results).Count - 1].Matrix.AddAvailableCalculatedVariables();
                        }
                        catch (Exception ex)
                        {
                            System.Diagnostics.Trace.TraceError("addZone() Calculator ex: " + ex.Message);
                        }

                    }
                }

            }


            return ret;
        }

        /// <summary>
        /// False whenever no camera is available; the setter is ignored in that case, so an option
        /// set in the zone cannot enable capture without a camera.
        /// </summary>
        private bool CameraCapture
        {
            get { return Camera != null ? cameraOn : false; }
            set { if (Camera != null) cameraOn = value; }
        }

        /// <summary>
        /// On a zone-count change, checks whether the newest zone record (count - 1) is the
        /// end-test control and, if so, starts finishing.
        /// </summary>
        private void zoneCountChng(ITartWrap tw, TocDef tdChng)
        {
            if (tdChng == TocDef.TD_ZCNT)
            {
                int zc = Zone.GetInt() - 1;
                if (zc >= 0)
                {
                    ZoneRec zr = tart.GetZone(zc);
                    // ZoneNumber -1 means the record is not yet filled in, so it is requested from
                    // the server, waited for and read again after a one-second pause on the
                    // calling thread.
                    if (zr.ZoneNumber == -1)
                    {
                        tart.PullObjectFromServer(TocDef.TD_V_ID_FROM_TEST_ID, zc);
                        tart.WaitTx(TocDef.TD_V_ID_FROM_TEST_ID);
                        Thread.Sleep(1000);
                        zr = tart.GetZone(zc);
                    }
                    // Masks the control id bits of the zone's Ident before comparing with the
                    // end-test value.
                    int ctlId = zr.Ident & (Byte)TartCntrType.TART_CNTR_ID;
                    if (ctlId == (Byte)TartCntrType.TART_CNTR_ID_CONTROL_END_TEST)
                    {
                        bEndFlag = true;
                        // Drains all remaining records as a DISPOSE_L change would, so
                        // QueryEndTest can finish.
                        this.flatValueChanged(tw, TocDef.TD_DISPOSE_L);

                        // With no more than one record, there is nothing to wait for and the
                        // object goes offline at once.
                        if (Records.GetInt() <= 1)
                        {
                            SetOffline();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retries every queued row and returns true when none remain; an empty list returns true
        /// without reading.
        /// </summary>
        private bool PatchData()
        {
            // First pass marks successes with -1 so list indices stay valid during the retries.
            for (int i = 0; i < flatDataRetry.Count; i++)
                if (retryFlatPoint(flatDataRetry[i]))
                    flatDataRetry[i] = -1;

            // Second pass removes marked entries from the end so removals do not shift the ones
            // not yet checked.
            for (int i = flatDataRetry.Count - 1; i >= 0; i--)
                if (flatDataRetry[i] == -1)
                    flatDataRetry.RemoveAt(i);

            return flatDataRetry.Count == 0;
        }

        /// <summary>
        /// Forgets queued rows older than the first good data index, then asks the server to resend
        /// the rest; it returns true when nothing was left to request.
        /// </summary>
        private bool PatchResend()
        {
            int ind = tart.DataFirstGoodIx;

            for (int i = flatDataRetry.Count - 1; i >= 0; i--)
            {
                if (flatDataRetry[i] < ind)
                    flatDataRetry.RemoveAt(i);
            }

            for (int i = 0; i < flatDataRetry.Count; i++)
                tart.PullObjectFromServer(TocDef.DATA_REC, flatDataRetry[i]);

            return flatDataRetry.Count == 0;
        }

        /// <summary>
        /// Shared scratch buffers filled by every GetFlatDataRow call; their contents are only
        /// valid until the next read.
        /// </summary>
        private readonly int[] zoneRecBuf = new int[MAXZONERECORDS];
        private readonly float[] dataRecBuf = new float[MAXDATAFLOATS];
        /// <summary>
        /// Appends a results zone for the zone record and rebuilds the decoding plan. It sets the
        /// per-zone options, procedure and ramp type, event matrix, start scalars and the matrix
        /// variables in type-list order. It also chooses the waveform kind from the type codes
        /// present and returns the new current zone id.
        /// </summary>
        private int addZone(int zoneCnt, int zoneId, ZoneRec zr, int[] varTypeList)
        {
            using (Transaction trans = Transaction.On(Results))
            {
                AresTestID info = (AresTestID)zr.TestType;
                zoneOpt = zr.ZoneOpt;
                zoneOpt2 = zr.ZoneOpt2;
                // Bits 4-15 of zoneOpt give seconds; for example zoneOpt 0x0053 gives (0x0050 >>
                // 4) * 1000 = 5000 ms between images.
                minImageTime = ((zoneOpt & 0xFFF0) >> 4) * 1000;

                CameraCapture = hasOption(AresG2ZoneOpt.CameraOn);
                geomInvert = hasOption(AresG2ZoneOpt.GeomInvert);
                preloadDn = hasOption(AresG2ZoneOpt.PreloadDN);

                // An unknown test maps to ProcedureType.None and is stored as ADVF; a JamPt zone
                // record then overrides both procedure and ramp.
                currProcType = AresTartTest.GetAresProcType(info);
                if (currProcType == ProcedureType.None)
                    currProcType = ProcedureType.ADVF;
                currRampType = AresTartTest.GetAresRampType(info);

                TartDataRecType recType = AresG2ID.DataRecordType(zr.Ident);
                if (recType == TartDataRecType.JamPt)
                {
                    currProcType = ProcedureType.AFT;
                    currRampType = (int)JamRampType.UOsc;
                }

                // True only for ADVF with the CalAccessible ramp, passed to InsertZone for this
                // zone.
                bool startDis = suppressCalibrationView(currProcType, currRampType);

                // The new zone always goes at the end; idx 0 means the first zone of the file,
                // which also sets file-level scalars.
                int idx = Results.Count;

                IResultsZone resultsZone = Results.InsertZone(idx, currProcType, ResultsFile.AddDefaultVariables.None, FromExperiment.True, startDis, false, false);
                // Three columns (time, event id, description) that addTartEvent fills for each
                // event record.
                resultsZone.InstrumentEvents = new ResultsMatrix();
                resultsZone.InstrumentEvents.AddVariable(VariableConstants.TimeSeconds); // Add Time
                resultsZone.InstrumentEvents.AddVariable(VariableConstants.EventId, ValueStorageType.Int); // Add EventID
                resultsZone.InstrumentEvents.AddVariable(VariableConstants.EventDescription, ValueStorageType.String); // Add Desc

                // DMA preload and displacement estimates become offset scalars; a NaN estimate is
                // stored as 0.
                if (instrType == InstrumentType.DMA && tart.TartScalars.IsEnabled)
                {
                    double prld = tart.TartScalars.GetDouble(ScriptScalar.FRICTION_FORCE_EST);
                    double displOffset = tart.TartScalars.GetDouble(ScriptScalar.DISPLACEMENT_OFFSET_EST);
                    if (Double.IsNaN(prld)) prld = 0;
                    if (Double.IsNaN(displOffset)) displOffset = 0;
                    if (preloadDn) prld *= -1;
                    // The preload estimate is scaled by 9.80665E-3 after its sign follows the
                    // preload direction, and the displacement estimate is scaled by 1E-3.
                    prld *= 9.80665E-3;
                    displOffset *= 1E-3;

                    // The first zone also sets the file-wide reference values and clears the
                    // running DMA displacement offset.
                    if (idx == 0)
                    {
                        Results.ScalarPool.MainBucket[TartScalarIds.ReferencePreloadDirection].SetValue(preloadDn ? -1d : 1d);
                        Results.ScalarPool.MainBucket[TartScalarIds.ReferenceForceOffset].SetValue(prld);
                        Results.ScalarPool.MainBucket[TartScalarIds.ReferenceDisplacementOffset].SetValue(displOffset);
                        dmaDisplOffset = 0;
                    }
                    resultsZone.ScalarPool.MainBucket[TartScalarIds.ReferenceForceOffset].SetValue(prld);
                    resultsZone.ScalarPool.MainBucket[TartScalarIds.ReferenceDisplacementOffset].SetValue(displOffset);
                }

                // Run time at start goes to the file on the first zone and to every zone, and its
                // value is kept for creep extrapolation.
                if (idx == 0) Results.ScalarPool.MainBucket[General.ScalarIds.RunTimeAtStart].SetValue(zr.DTime);
                resultsZone.ScalarPool.MainBucket[General.ScalarIds.RunTimeAtStart].SetValue(zr.DTime);
                zoneStartTime = zr.DTime;

                resultsZone.ProcedureType = currProcType;
                resultsZone.RampType = currRampType;

                if (currProcType == ProcedureType.ADVF && currRampType == 12 && Results.Procedure != null)
                    Results.SetProcedure(null);

                // Zone name is the procedure sub-type name followed by the zone id, for example
                // "<name> - 3".
                resultsZone.Name = string.Format("{0} - {1}", ResultsHandler.InstrumentGeneral.ProcedureFactoryGeneral.GetSubTypeNameStatic(currProcType, currRampType, true), zoneId);

                ResultsMatrix matrix = resultsZone.Matrix;
                // Resetting lzf and waveType here means a previous zone's plan never decodes this
                // zone's records.
                lzf.Clear();
                waveType = WaveType.None;

                // Bit set built from special type codes in the list: the three toggles give 0x01,
                // 0x02 and 0x04, CMF_DELTA_E 0x40, force and displacement solver flags 0x10 and
                // 0x20.
                UInt32 species = 0x00000000;

                Guid guid = AresG2Variables.GetVariable(AresG2VariableIndex.Time);
                if (!matrix.ContainsVariable(guid))
                    matrix.AddVariable(guid);

                // Counts type codes read; time is always the first plan entry and matrix variable,
                // ahead of the listed codes.
                int i = 0;
                ZoneFormat zf = new ZoneFormat(TocDef.INSTR_TIME, TartCast.FLOAT);
                lzf.Add(zf);

                // Checks the type list and, under the OspDma option, remaps it before the codes
                // are read below.
                OspRemapper r = new OspRemapper(zoneCnt, varTypeList);
                r.CheckVariableList();
                if (hasOption(AresG2ZoneOpt.OspDma))
                    r.RemapOspData();

                // Stops at zoneCnt or at the first zero code, whichever comes first.
                while (i < zoneCnt && varTypeList[i] != 0)
                {
                    int tc = varTypeList[i];
                    TartCast castType = tart.GetObjType((TocDef)tc);
                    zf = new ZoneFormat((TocDef)tc, castType);

                    if (castType == TartCast.FLOAT)
                    {
                        if (AresG2Variables.IsAresVariable(tc))
                        {
                            // Inactive Ares variables stay in the plan so their bytes are skipped,
                            // but they get no column.
                            if (AresG2Variables.IsActiveAresVariable((AresG2VariableIndex)tc, info))
                            {
                                AresG2VariableIndex var = (AresG2VariableIndex)tc;
                                if (var != AresG2VariableIndex.DummyData)
                                {
                                    guid = AresG2Variables.GetVariable(var);
                                    if (!matrix.ContainsVariable(guid))
                                        matrix.AddVariable(guid);
                                }
                            }
                            else
                            {
                                // addDataObjects then writes no value for this field but still
                                // advances past its bytes.
                                zf.tc = TartCast.NONE; // we dont want to use this as part of the data stream
                            }
                        }
                        else
                        {
                            guid = AresG2Variables.GetTartVariable((TocDef)tc, castType);

                            if (!matrix.ContainsVariable(guid))
                                matrix.AddVariable(guid);
                        }
                    }
                    else if (castType == TartCast.IntegerArray || castType == TartCast.DOUBLEARRAY)
                    {
                        // Array fields take their element count and byte size from the TART; they
                        // are stored as Int columns and only single-element ones are written per
                        // point.
                        AresG2VariableIndex aresVar = (AresG2VariableIndex)tc;

                        zf.cnt = tart.GetObjQty(zf.td);

                        zf.size = zf.cnt * tart.GetObjSize(zf.td);

                        if (aresVar != AresG2VariableIndex.DummyData)
                        {
                            if (AresG2Variables.IsAresVariable(tc))
                                guid = AresG2Variables.GetVariable(aresVar);
                            else
                                guid = AresG2Variables.GetTartVariable((TocDef)tc, castType);

                            if (!matrix.ContainsVariable(guid))
                            {
                                ValueStorageType vs = ValueStorageType.Int;

                                matrix.AddVariable(guid, vs);
                            }
                        }
                    }
                    else  // an inserted variable when remapping (if jam, and not a known AresG2 variable)
                    {
                        // Codes above 10000 in a JAM zone are variables the remapper inserted,
                        // read as 4 bytes and mapped to a variable id; an empty id adds no column.
                        if (tc > 10000 && dataRemapper != null)
                        {
                            zf.cnt = 1;
                            zf.size = 4;
                            castType = TartCast.FLOAT;

                            guid = dataRemapper.GetVariableFromId(tc);

                            if (!matrix.ContainsVariable(guid) && guid != Guid.Empty)
                                matrix.AddVariable(guid);
                        }
                        else
                        {
                            // Other codes add no column but mark their species bit and still
                            // reserve their bytes in the plan.
                            TocDef toc = (TocDef)tc;
                            if (toc == TocDef.TD_PPT_TOGGLE_1)
                                species |= 0x00000001;
                            else if (toc == TocDef.TD_PPT_TOGGLE_2)
                                species |= 0x00000002;
                            else if (toc == TocDef.TD_PPT_TOGGLE_3)
                                species |= 0x00000004;
                            else if (toc == TocDef.CMF_DELTA_E)
                                species |= 0x00000040;

                            if (toc == TocDef.STEP_SOLVER_FORCE_SET_FLAG)
                                species |= 0x00000010;
                            else if (toc == TocDef.STEP_SOLVER_DISP_SET_FLAG)
                                species |= 0x00000020;

                            zf.cnt = tart.GetObjQty(zf.td);
                            zf.size = zf.cnt * tart.GetObjSize(zf.td);
                        }
                    }

                    lzf.Add(zf);
                    i++;
                }
                // The count stored below includes the time field placed ahead of the listed codes.
                i++; // Bring on the next record

                // DETA never gets waveforms; otherwise the species must match exactly, so 0x07
                // (three toggles) is Shear, 0x30 (both solver flags) Linear and 0x47 (toggles plus
                // CMF_DELTA_E) one of the OSP kinds.
                if (info == AresTestID.DETA)
                    waveType = WaveType.None;
                else if (species == 0x00000007)
                    waveType = WaveType.Shear;
                else if (species == 0x00000030)
                    waveType = WaveType.Linear;
                else if (species == 0x00000047)
                {
                    // OspDma reads the normal-direction waves through the oscillatory builder
                    // (LinearOSP); without it the five-column orthogonal matrix is built.
                    waveType = hasOption(AresG2ZoneOpt.OspDma) ? WaveType.LinearOSP : WaveType.Orthogonal;
                }
                else
                {
                    // No waveform kind: the sink's last waveform is cleared so a previous zone's
                    // wave is not shown.
                    if (pointDataSink != null)
                        pointDataSink.SetLastWaveformMatrix(null, AresG2PointDataDefs.PointGraphTypeNone);
                }

                currZoneId = zoneId;
                currZoneColCnt = i;

                // Raised inside the results transaction, after the zone and its plan are in place.
                if (OnZoneChange != null)
                    OnZoneChange(currZoneId);
            }

            return currZoneId;
        }

        // This debug utility, when enabled, will check for variables that dont exist in Ares G2 code
        [Conditional("DEBUG")]
        private void dbCheckVars(int zoneCnt, int[] varTypeList)
        {
            int i = 0;
            while (varTypeList[i] != 0 && i < zoneCnt)
            {
                int tc = varTypeList[i];
                bool isAresVar = AresG2Variables.IsAresVariable(tc);
                AresG2VariableIndex aresVar = (AresG2VariableIndex)tc;
                if (isAresVar)
                {
                    Variable var = VariablesManager.Instance.FindVariable(AresG2Variables.GetVariable(aresVar));
                    string unitType = var.UnitType.Units.Count == 0 ? "none" : var.UnitType.Units[0].ToString();

                    double sc = AresScaling.TweakScaling((TocDef)tc, 1, instrType);
                }

                i++;
            }
        }

        /// <summary>
        /// Adds one point to the newest zone by walking lzf over the packed record buffer. The byte
        /// offset i advances by each field's size, while the column index j advances only for
        /// fields that get a value. It applies DMA sign and offset rules, first-point scalars,
        /// creep recovery tracking, the invalid flag and waveform attachments, and returns the new
        /// point count.
        /// </summary>
        private unsafe int addDataObjects(float[] dataBuf, TartDataRecType recordType)
        {
            int i = 0;
            int j = 0;

            // The first standard point of a zone writes the "at start" scalars and starts any
            // recovery calculation.
            bool firstPt = dataState == dataStateFlag.FirstData;
            int index = Results.Count - 1;
            IResultsZone resultsZone = Results[index];

            ResultsMatrix matrix = resultsZone.Matrix;
            int ptCnt = matrix.PointCount;
            using (Transaction trans = Transaction.On(matrix))
            {
                // The new point index is ptCnt, the count read before AddPoint.
                matrix.AddPoint();

                // Filled from the INSTR_CONTROL integer field; bit 0x00400000 marks the point
                // invalid and, outside DMA, bit 0x80 marks a recovery point.
                uint species = 0x00000000;
                double recTorque = 0;
                double recTime = 0;
                double recDispl = 0;
                double recDispRate = 0;

                // The float buffer is pinned and read as bytes, so int fields and floats are both
                // taken at exact byte offsets.
                fixed (float* ff = dataBuf)
                {
                    Byte* fb = (Byte*)ff;

                    foreach (ZoneFormat zf in lzf)
                    {
                        if (zf.tc == TartCast.FLOAT)
                        {
                            // Every float is scaled by AresScaling for this instrument type before
                            // any sign change.
                            float val = AresScaling.TweakScaling(zf.td, *(float*)(fb + i), instrType);
                            if (instrType == InstrumentType.DMA)
                            {
                                // Geometry inversion negates only the gap channels.
                                if (geomInvert)
                                {
                                    switch (zf.td)
                                    {
                                        case TocDef.ARCG_GAP:
                                        case TocDef.ARCG_CONTROLLED_GAP:
                                            val *= -1;
                                            break;
                                    }
                                }

                                // A downward preload negates force, velocity and displacement
                                // channels so they read positive in the preload direction.
                                if (preloadDn)
                                {
                                    switch (zf.td)
                                    {
                                        case TocDef.ARCF_AXIAL_FORCE:
                                        case TocDef.ARCL_LIN_VEL:
                                        case TocDef.ARCL_DISPLACEMENT:
                                        case TocDef.ARCF_AXIAL_FORCE_FROM_SENSOR1:
                                        case TocDef.ARCF_AXIAL_FORCE_FROM_SENSOR2:
                                        case TocDef.ARCF_CONTACT_FORCE:
                                            val *= -1;
                                            break;
                                    }
                                }
                            }

                            // ARCT_ITERATIONS is decoded for scaling only and gets no column.
                            if (zf.td != TocDef.ARCT_ITERATIONS)
                            {
                                matrix.SetValue(j, ptCnt, val, FromExperiment.True);
                                j++;
                            }

                            if (firstPt)
                            {
                                switch (zf.td)
                                {
                                    case TocDef.INSTR_TORQUE:
                                        resultsZone.ScalarPool.MainBucket[General.ScalarIds.TorqueAtStart].SetValue(val);
                                        break;
                                    case TocDef.INSTR_DISP:
                                        resultsZone.ScalarPool.MainBucket[General.ScalarIds.DisplacementAtStart].SetValue(val);
                                        break;
                                    case TocDef.ARCG_CONTROLLED_GAP:
                                        resultsZone.ScalarPool.MainBucket[General.ScalarIds.GapAtStart].SetValue(val);
                                        break;
                                    case TocDef.ARCF_AXIAL_FORCE:
                                        resultsZone.ScalarPool.MainBucket[General.ScalarIds.ForceAtStart].SetValue(val);
                                        break;
                                    case TocDef.ARCL_DISPLACEMENT:
                                        resultsZone.ScalarPool.MainBucket[General.ScalarIds.LinearDisplacementAtStart].SetValue(val);
                                        // On DMA, this may latch the zone's first displacement as
                                        // the offset that handleTransDispl subtracts just below.
                                        handleDMAMeasureAgain(resultsZone, val);
                                        break;
                                }
                            }

                            // Keeps this point's stress, time, displacement and velocity; torque
                            // and axial force share a slot, as do rotary and linear motion.
                            if (creepFlag)
                            {
                                switch (zf.td)
                                {
                                    case TocDef.INSTR_TORQUE:
                                    case TocDef.ARCF_AXIAL_FORCE:
                                        recTorque = val;
                                        break;
                                    case TocDef.INSTR_TIME:
                                        recTime = val;
                                        break;
                                    case TocDef.INSTR_DISP:
                                    case TocDef.ARCL_DISPLACEMENT:
                                        recDispl = val;
                                        break;
                                    case TocDef.INSTR_INST_VEL:
                                    case TocDef.ARCL_LIN_VEL:
                                        recDispRate = val;
                                        break;
                                }
                            }

                            // Overwrites the column just written with the offset-corrected value;
                            // for example with offset 0.5 a raw 0.7 is stored as 0.2.
                            if (instrType == InstrumentType.DMA && zf.td == TocDef.ARCL_DISPLACEMENT)
                            {
                                handleTransDispl(matrix, j - 1, ptCnt, val);
                            }

                        }
                        else if ((zf.tc == TartCast.IntegerArray || zf.tc == TartCast.DOUBLEARRAY) && zf.cnt == 1)
                        {
                            // Single-element arrays are read as one int at the current offset.
                            int iVal = *(int*)(fb + i);
                            matrix.SetValue(j, ptCnt, iVal, FromExperiment.True);

                            if (zf.td == TocDef.INSTR_CONTROL)
                                species = (uint)iVal;

                            // The first point that has a UV status column copies the UV scaling
                            // into the zone.
                            if (zf.td == TocDef.INSTR_UV_STAT_1 && firstPt)
                                handleUVScaling(resultsZone);
                            j++;
                        }

                        // Advances past every field, including skipped and multi-element ones, so
                        // later fields stay aligned.
                        i += zf.size;
                    }
                }




                if ((species & 0x00400000) != 0)
                    matrix.SetPointInvalid(ptCnt);

                // Creep zones only: on the first point of a recovery zone, store the recovery
                // start values; then update or clear the last-value trackers.
                if (creepFlag)
                {
                    if (firstPt && instrType == InstrumentType.DMA)
                    {
                        dmaRecoveryFlag = resultsZone.RampType == (int)DynamicTruanRamp.DynCreepKJ;
                    }

                    bool recoveryFlag = instrType == InstrumentType.DMA ? dmaRecoveryFlag : (species & 0x00000080) != 0;
                    if (firstPt & recoveryFlag)
                    {
                        // Extrapolates the previous zone's last displacement to this zone's start;
                        // for example disp 0.010, velocity 0.001, last time 100 and zone start 105
                        // give 0.010 + 0.001 * 5 = 0.015.
                        double recDeltaT = zoneStartTime - creepLastTime;
                        double recDelta = creepLastDisp + (creepLastVel * recDeltaT);

                        recoveryTimeFind = true;
                        // The first recovery point's stress is the reference for the recoveryFrac
                        // test.
                        oldTransStress = recTorque;
                        if (instrType == InstrumentType.AresG2)
                        {
                            resultsZone.ScalarPool.MainBucket[General.ScalarIds.RecoveryTorque].SetValue(creepLastStress);
                            resultsZone.ScalarPool.MainBucket[General.ScalarIds.RecoveryDisplacement].SetValue(recDelta);
                        }
                        else if (instrType == InstrumentType.AresG2_AXIAL || instrType == InstrumentType.DMA)
                        {
                            resultsZone.ScalarPool.MainBucket[General.ScalarIds.RecoveryForce].SetValue(creepLastStress);
                            resultsZone.ScalarPool.MainBucket[General.ScalarIds.RecoveryLinearDisplacement].SetValue(recDelta);
                        }
                        double gap = resultsZone.ScalarPool.MainBucket[General.ScalarIds.GapAtStart].GetNumericValue();
                        resultsZone.ScalarPool.MainBucket[General.ScalarIds.RecoveryGap].SetValue(gap);
                    }

                    // Recovery points clear the trackers, so only non-recovery points feed the
                    // next zone's extrapolation.
                    creepLastStress = recoveryFlag ? 0 : recTorque;
                    creepLastDisp = recoveryFlag ? 0 : recDispl;
                    creepLastVel = recoveryFlag ? 0 : recDispRate;
                    creepLastTime = recoveryFlag ? 0 : recTime;

                    if (recoveryFlag && recoveryTimeFind)
                    {
                        // A zero reference gives 0, which is below the threshold, so the first
                        // recovery point's time is stored at once.
                        double transFrac = oldTransStress != 0 ? recTorque / oldTransStress : 0;
                        if (transFrac < recoveryFrac)
                        {
                            recoveryTimeFind = false;
                            resultsZone.ScalarPool.MainBucket[General.ScalarIds.RecoveryTimeOffset].SetValue(recTime);
                        }
                    }
                }

                // A waveform matrix is built for every point of a waveform zone and sent to the
                // sink, but attached to the point only under the WaveOn option.
                if (waveType != WaveType.None)
                {
                    ResultsMatrix m;
                    Guid graphId;
                    if (waveType == WaveType.Orthogonal)
                    {
                        m = buildOspWaveformMatrix(waveType);
                        graphId = AresG2PointDataDefs.PointGraphOspTypeWaveform;
                    }
                    else
                    {
                        m = buildOscWaveformMatrix(waveType);
                        graphId = AresG2PointDataDefs.PointGraphTypeWaveform;
                    }

                    // always sink waveform to data sink
                    if (pointDataSink != null)
                        pointDataSink.SetLastWaveformMatrix(m, graphId);

                    // only attach waveform to point if user has gone to tst to set osc waveform attach to zone
                    if (hasOption(AresG2ZoneOpt.WaveOn))
                        matrix.AddPointAttachment(ptCnt, new Attachment(AttachmentType.Data, m, AttachmentVisualNotification.InActiveView, graphId));

                }
                else if (hasOption(AresG2ZoneOpt.WaveOn) && resultsZone.ProcedureType == ProcedureType.STDY)
                {
                    // Steady ramp type 3 with WaveOn attaches the instrument's data log matrix
                    // instead, when it has points.
                    if (resultsZone.RampType == 3)
                    {
                        Guid waveGuid;
                        ResultsMatrix stdyMatrix = buildStdyMatrix(out waveGuid);

                        if (stdyMatrix != null)
                        {
                            if (stdyMatrix.PointCount > 0)
                            {
                                matrix.AddPointAttachment(ptCnt, new Attachment(AttachmentType.Data, stdyMatrix, AttachmentVisualNotification.InActiveView, waveGuid));
                                if (pointDataSink != null)
                                    pointDataSink.SetLastWaveformMatrix(stdyMatrix, waveGuid);
                            }
                        }
                    }
                }

                // Backs up the finished point, then returns the count including it.
                resultsZone.BackupPoint(ptCnt);
                ptCnt = matrix.PointCount;
            }

            return ptCnt;
        }

        /// <summary>
        /// Looked up on each access through the running application's instrument; null when the app
        /// or instrument is absent or the instrument provides no images.
        /// </summary>
        private IImageProvider Camera
        {
            get
            {
                IImageProvider cam = null;
                IHasInstrument u = MainApp.App as IHasInstrument;

                if (u != null)
                    if (u.Instrument != null)
                        cam = u.Instrument as IImageProvider;

                return cam;
            }
        }

        /// <summary>
        /// Copies the UV_CURE_K and UV_CURE_B floats into the instrument's general scalars and adds
        /// those scalar objects to the zone's bucket.
        /// </summary>
        private void handleUVScaling(IResultsZone z)
        {
            IHasInstrument iInst = MainApp.App as IHasInstrument;
            if (iInst != null)
            {
                AresG2Instrument inst = iInst.Instrument as AresG2Instrument;
                if (inst != null)
                {
                    inst.GeneralScalars.Bucket[RheologyScalarIds.UVScaleFactor].SetNumericValue((double)inst.SuperTart.TartDic.GetTV(TocDef.UV_CURE_K).GetFloat());
                    inst.GeneralScalars.Bucket[RheologyScalarIds.UVScaleOffset].SetNumericValue((double)inst.SuperTart.TartDic.GetTV(TocDef.UV_CURE_B).GetFloat());

                    z.ScalarPool.MainBucket.Add(inst.GeneralScalars.Bucket[RheologyScalarIds.UVScaleFactor]);
                    z.ScalarPool.MainBucket.Add(inst.GeneralScalars.Bucket[RheologyScalarIds.UVScaleOffset]);
                }
            }
        }

        /// <summary>
        /// Attaches a JPEG copy of the camera's last image to the newest zone's last point,
        /// throttled by minImageTime; any error is only logged.
        /// </summary>
        private void addImage()
        {
            try
            {
                int index = Results.Count - 1;
                IResultsZone resultsZone = Results[index];
                ResultsMatrix matrix = resultsZone.Matrix;
                int ptCnt = matrix.PointCount - 1;

                if (CameraCapture)
                {
                    if (ptCnt >= 0)
                    {
                        DateTime t2 = DateTime.Now;
                        // With minImageTime 5000, points within 5 s of the last image get none.
                        if ((t2 - lastImageTime).TotalMilliseconds > minImageTime)
                        {
                            Image img = Camera.CreateCopyOfLastCapturedImage();
                            if (img != null)
                            {
                                try
                                {
                                    Attachment att = ImageHelper.MakeAttachment(img, ImageFormat.Jpeg);

                                    matrix.AddPointAttachment(ptCnt, att);
                                    // A zero interval means one image per zone: the CameraOn bit
                                    // is cleared and capture stops until addZone reads the option
                                    // again.
                                    if (minImageTime == 0)
                                    {
                                        zoneOpt = (UInt16)(zoneOpt & ~((UInt16)AresG2ZoneOpt.CameraOn));
                                        CameraCapture = false;
                                    }
                                    lastImageTime = t2;
                                }
                                catch
                                {
                                    // The image is disposed only when the attachment fails, then
                                    // the error goes to the outer log.
                                    img.Dispose();
                                    throw;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("AddImage Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Appends an event row (time, id, text) to the newest zone's event matrix, and only once
        /// the zone holds at least one data point.
        /// </summary>
        private void addTartEvent(float[] dataBuf)
        {
            int index = Results.Count - 1;
            IResultsZone resultsZone = Results[index];
            ResultsMatrix matrix = resultsZone.Matrix;
            int dataCnt = matrix.PointCount;

            if (dataCnt > 0)
            {
                int eventId;
                double eventTs;
                string eventStr = tart.GetEventString(dataBuf, out eventId, out eventTs);

                // Script events get their text from parseScriptEvent instead of the TART event
                // string.
                if (eventId == scriptEventId)
                    eventStr = parseScriptEvent(dataBuf);

                ResultsMatrix g = resultsZone.InstrumentEvents;

                if (g != null)
                {
                    g.AddPoint();
                    int p = g.PointCount - 1;

                    g.SetValue(VariableConstants.TimeSeconds, p, eventTs, FromExperiment.False);
                    g.SetValue(VariableConstants.EventId, p, eventId, FromExperiment.False);
                    g.SetValue(VariableConstants.EventDescription, p, eventStr, FromExperiment.False);
                }
            }
        }

        /// <summary>
        /// Record index where the open gap started; -1 means no gap is open.
        /// </summary>
        private int iStartGap = -1;
        private TartDataRecType gapType;
        /// <summary>
        /// Keeps the first non-data record of a run; later ones do nothing until querylogDataEvent
        /// closes the gap.
        /// </summary>
        private void setDataGap(int iRecordInd, TartDataRecType recordType)
        {
            if (iStartGap == -1)
            {
                gapType = recordType;
                iStartGap = iRecordInd;
            }
        }

        /// <summary>
        /// Index of the standard point that last closed a gap, when that index was above 0.
        /// </summary>
        private int iLastClose = 0;
        /// <summary>
        /// Closes an open gap at the given standard point unless its type is PostPt, returning true
        /// when it closed one.
        /// </summary>
        private bool querylogDataEvent(int iRecordInd)
        {
            if ((iStartGap != -1) && (gapType != TartDataRecType.PostPt))
            {

                int iEndGap = iRecordInd;

                // if index 0 this is start. if < 0 this is special case
                if (iEndGap > 0)
                {
                    iLastClose = iEndGap;
                }

                iStartGap = -1;
                gapType = TartDataRecType.PostPt;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Float 2 of the record holds the script event id; for example id 0x23 with float 3 equal
        /// to 1.5 gives "ScriptEvent 0x23 : 1.5".
        /// </summary>
        private string parseScriptEvent(float[] ff)
        {
            int eventId = (int)(ff[2]);

            // Ids with JamScriptBit set are described by the Jam subsystem.
            if (JamScriptBit == (JamScriptBit & eventId))
                return parseJamEvent(ff);
            else
                return "ScriptEvent 0x" + eventId.ToString("X") + " : " + ff[3];
        }

        /// <summary>
        /// Returns "invalid JamEvent" when the app has no TART instrument to build the text.
        /// </summary>
        private string parseJamEvent(float[] ff)
        {
            //To get to Jam Subsystem ...
            IHasInstrument iInst = MainApp.App as IHasInstrument;
            if (iInst != null)
            {
                ITartInstrument i = iInst.Instrument as ITartInstrument;
                if (i != null)
                {
                    int eventId = (int)(ff[2]);
                    // Clears JamScriptBit to get the Jam test id; for example 0x1005 gives 5.
                    JamTestId testId = (JamTestId)(eventId & ~JamScriptBit);

                    return i.JamVector.BuildJamEvent(testId, ff);
                }
            }

            return "invalid JamEvent";
        }

        // Waveform columns: 0 sample index, 1 torque, 2 displacement (osc); osp adds 3 normal force, 4 normal displacement
        private static readonly Guid[] oscWaveformVariables = {
            RheologyVariableConstants.WaveformX,
            RheologyVariableConstants.WaveformTorque,
            RheologyVariableConstants.WaveformDisplacement };
        private static readonly Guid[] ospWaveformVariables = {
            RheologyVariableConstants.WaveformX,
            RheologyVariableConstants.WaveformTorque,
            RheologyVariableConstants.WaveformDisplacement,
            RheologyVariableConstants.WaveformNormalForce,
            RheologyVariableConstants.WaveformNormalDisplacement };

        // each set: torque (force) wave, its scale, displacement (strain) wave, its scale
        private static readonly TocDef[] tdWaveShear = { TocDef.TORQ_WAVE_DATA, TocDef.SCALE_TORQWAVE_DATA, TocDef.STRN_WAVE_DATA, TocDef.SCALE_STRNWAVE_DATA };
        private static readonly TocDef[] tdWaveLinear = { TocDef.FORCE_WAVE_DATA, TocDef.SCALE_FORCEWAVE_DATA, TocDef.DISP_WAVE_DATA, TocDef.SCALE_DISPWAVE_DATA };
        private static readonly TocDef[] tdWaveOspDma = { TocDef.NORM_WAVE_DATA, TocDef.SCALE_NORMWAVE_DATA, TocDef.NORM_STRN_WAVE_DATA, TocDef.SCALE_NORMSTRNWAVE_DATA };

        /// <summary>
        /// Builds a three-column waveform matrix (sample index, torque or force, displacement or
        /// strain) from the TocDef set that matches the wave kind. Each sample is raw / 128 times
        /// its scale, so raw -64 with scale 2.5 gives -1.25. It returns an empty matrix if either
        /// wave is missing.
        /// </summary>
        private ResultsMatrix buildOscWaveformMatrix(WaveType wt)
        {
            // Shear and Linear choose their own sets; any other kind, including LinearOSP, uses
            // the normal-direction set.
            TocDef[] tdWave = wt == WaveType.Shear ? tdWaveShear : wt == WaveType.Linear ? tdWaveLinear : tdWaveOspDma;

            ResultsMatrix m = new ResultsMatrix();
            foreach (Guid vid in oscWaveformVariables)
                m.AddVariable(vid, ValueStorageType.DoubleVector);

            float torqueScale = getWaveScale(tdWave[1]);
            float displScale = getWaveScale(tdWave[3]);
            sbyte[] torqueRaw = getWaveData(tdWave[0]);
            sbyte[] displRaw = getWaveData(tdWave[2]);

            if (torqueRaw != null && displRaw != null)
            {
                // Uses the shorter wave's length so both columns always have a sample.
                int cnt = Math.Min(torqueRaw.Length, displRaw.Length);
                using (Transaction trans = Transaction.On(m))
                {
                    m.AddPoint(cnt);
                    for (int i = 0; i < cnt; i++)
                    {
                        m.SetValue(0, i, (double)i, FromExperiment.No);
                        m.SetValue(1, i, (torqueRaw[i] / 128.0) * torqueScale, FromExperiment.No);
                        m.SetValue(2, i, (displRaw[i] / 128.0) * displScale, FromExperiment.No);
                    }
                }
            }

            return m;
        }

        // Orthogonal superposition waves
        private ResultsMatrix buildOspWaveformMatrix(WaveType wt)
        {
            // Builds the five-column orthogonal superposition matrix with the same raw / 128 *
            // scale rule; it stays empty unless all four waves exist and have samples.
            ResultsMatrix m = new ResultsMatrix();
            foreach (Guid vid in ospWaveformVariables)
                m.AddVariable(vid, ValueStorageType.DoubleVector);

            float torqueScale = getWaveScale(TocDef.SCALE_TORQWAVE_DATA);
            float displScale = getWaveScale(TocDef.SCALE_STRNWAVE_DATA);
            float normScale = getWaveScale(TocDef.SCALE_NORMWAVE_DATA);
            float normDisplScale = getWaveScale(TocDef.SCALE_NORMSTRNWAVE_DATA);
            sbyte[] torqueRaw = getWaveData(TocDef.TORQ_WAVE_DATA);
            sbyte[] displRaw = getWaveData(TocDef.STRN_WAVE_DATA);
            sbyte[] normRaw = getWaveData(TocDef.NORM_WAVE_DATA);
            sbyte[] normDisplRaw = getWaveData(TocDef.NORM_STRN_WAVE_DATA);

            if (torqueRaw != null && displRaw != null && normRaw != null && normDisplRaw != null)
            {
                int cnt = Math.Min(Math.Min(torqueRaw.Length, displRaw.Length), Math.Min(normRaw.Length, normDisplRaw.Length));
                if (cnt > 0)
                {
                    using (Transaction trans = Transaction.On(m))
                    {
                        m.AddPoint(cnt);
                        for (int i = 0; i < cnt; i++)
                        {
                            m.SetValue(0, i, (double)i, FromExperiment.No);
                            m.SetValue(1, i, (torqueRaw[i] / 128.0) * torqueScale, FromExperiment.No);
                            m.SetValue(2, i, (displRaw[i] / 128.0) * displScale, FromExperiment.No);
                            m.SetValue(3, i, (normRaw[i] / 128.0) * normScale, FromExperiment.No);
                            m.SetValue(4, i, (normDisplRaw[i] / 128.0) * normDisplScale, FromExperiment.No);
                        }
                    }
                }
            }

            return m;
        }

        // raw wave samples are signed bytes (full scale 128); null if the TART has no such object
        private sbyte[] getWaveData(TocDef td)
        {
            // Reinterprets each byte as signed, so 0xC0 becomes -64.
            if (!tart.HasTocDef(td))
                return null;

            byte[] b = tart.GetObjectByteArray(td);
            if (b == null)
                return null;

            sbyte[] s = new sbyte[b.Length];
            for (int i = 0; i < b.Length; i++)
                s[i] = (sbyte)b[i];
            return s;
        }

        // a missing scale leaves the samples in their normalized range
        private float getWaveScale(TocDef td)
        {
            // Registers the scale in TartDic on first use so the dictionary lookup finds it, then
            // returns its float value.
            if (!tart.HasTocDef(td))
                return 1f;

            if (!tart.TartDic.HasKey(td))
                tart.TartDic.Add(td);
            return tart.TartDic.GetTV(td).GetFloat();
        }

        /// <summary>
        /// Returns the instrument's data log as a matrix and sets waveId to its graph type; it
        /// returns null with an empty id when the app has no instrument.
        /// </summary>
        private ResultsMatrix buildStdyMatrix(out Guid waveId)
        {
            waveId = Guid.Empty;
            IHasInstrument iInst = MainApp.App as IHasInstrument;
            if (iInst != null)
            {
                ITartInstrument i = iInst.Instrument as ITartInstrument;
                Seq1Semaphore sem = i.DataLog.Trigger;

                // A torque-triggered log is shown as step flow rate from measured torque;
                // otherwise it is step stress from motor velocity.
                waveId = sem == Seq1Semaphore.DataLogOnTq ? AresG2PointDataDefs.PointGraphTypeStepFlowRate : AresG2PointDataDefs.PointGraphTypeStepStress;
                Guid scalarId = sem == Seq1Semaphore.DataLogOnTq ? TartScalarIds.CntrlXducerTorqueMeasG : MotorControlBase.CntrlMotorCurrVelG;

                ResultsMatrix m = i.DataLog[scalarId].BuildMatrix(-1);

                return m;
            }

            return null;
        }
        #endregion

        /// <summary>
        /// True when any bit of the option is set in the current zone's zoneOpt.
        /// </summary>
        private bool hasOption(AresG2ZoneOpt opt)
        {
            return (((UInt16)opt & zoneOpt) != 0) ? true : false;
        }

        private bool suppressCalibrationView(ProcedureType procType, int rampType)
        {

            if ((procType == ProcedureType.ADVF) && (rampType == (int)InstrSetupRamp.CalAccessible))
                return true;
            return false;
        }
        /// <summary>
        /// Only CREE procedures can qualify, and only for the listed ramp types.
        /// </summary>
        private bool isCreepFlag(ProcedureType procType, int rampType)
        {
            if (procType == ProcedureType.CREE)
            {
                // 1,12:25 are various levels of Stress / Force Level Creep, 27 is normal and fast stress/force
                // recovery, 33 is DMA T Creep
                switch (rampType)
                {
                    case (int)CreepRamp.StressCreep:
                    case (int)DynamicTruanRamp.DynCreepST:
                    case (int)DynamicTruanRamp.DynCreepDT:
                    case (int)DynamicTruanRamp.DynCreepDST:
                    case (int)DynamicTruanRamp.DynCreepLT1:
                    case (int)DynamicTruanRamp.StressRelax:
                    case (int)DynamicTruanRamp.DynCreepStepST:
                    case (int)DynamicTruanRamp.DynCreepStepFast:
                    case (int)DynamicTruanRamp.DynCreepKJ:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// DMA only: stores the zoneOpt2 value and the offset in use on the zone; zoneOpt2 of 1
        /// makes this first displacement the new offset, otherwise the earlier offset carries over.
        /// </summary>
        private void handleDMAMeasureAgain(IResultsZone z, float displStart)
        {
            if (instrType == InstrumentType.DMA)
            {
                z.ScalarPool.MainBucket[TartScalarIds.ProcedureMeasureAgainAfterEquil].SetValue(zoneOpt2);
                if (zoneOpt2 == 1) dmaDisplOffset = displStart;
                z.ScalarPool.MainBucket[TartScalarIds.MeasAgainOffset].SetValue(dmaDisplOffset);
            }
        }

        /// <summary>
        /// Replaces the stored displacement with raw minus dmaDisplOffset; with a zero offset the
        /// value is unchanged.
        /// </summary>
        private void handleTransDispl(ResultsMatrix rm, int iCol, int ipt, float rawDisplacement)
        {

            double dtDispl = rawDisplacement - dmaDisplOffset;
            rm.SetValue(iCol, ipt, dtDispl, FromExperiment.True);
        }

        /// <summary>
        /// Chooses which waveform builder addDataObjects uses per point; None disables it.
        /// </summary>
        enum WaveType
        {
            None,
            Shear,
            Linear,
            Orthogonal,
            LinearOSP,
        }

    }
}
