/*
 * Copies a running test's data from a live instrument database connection (tart) into a
 * ResultsFile as the data arrives. SetOnline subscribes to the zone-count and flat-index change
 * notifications. flatValueChanged then drains new flat records in batches through
 * processFlatPoints and readFlatPoint. A record with a higher zone number makes addZone append a
 * zone and rebuild the column layout lzf, which addDataObjects uses to decode each raw float
 * buffer into the newest zone's matrix; records read back as untimely are queued in flatDataRetry
 * for PatchData and PatchResend. An end-type zone sets bEndFlag, after which QueryEndTest drains
 * the remaining points and goes offline, while TickleEndState counts idle polls toward the same
 * end.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.DataPump;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2.DataPump
{

    public partial class ResultsFileAresG2Online : IResultsFileOnline
    {
        #region strFields

        /// <summary>
        /// Source of every count, flat index, zone header and flat record read by this class.
        /// </summary>
        private readonly ISuperTartDB tart;
        private readonly ResultsFile results;
        private bool isOnline;

        /// <summary>
        /// Number of listed columns walked by addZone plus one, set at the end of addZone.
        /// </summary>
        private int currZoneColCnt;

        /// <summary>
        /// Flat record indices that came back untimely in processFlatPoints; PatchData removes the
        /// ones that now read Ok, and PatchResend drops stale ones and asks the server for the
        /// rest.
        /// </summary>
        private readonly List<int> flatDataRetry = new List<int>();

        private readonly int pgIndex;
        /// <summary>
        /// Zone number of the last zone added; it starts at -1 so that the first record of zone 0
        /// counts as a new zone in readFlatPoint.
        /// </summary>
        private int currZoneId;
        /// <summary>
        /// Index of the next flat record to read; processFlatPoints moves it one past the last
        /// record it handled.
        /// </summary>
        private int currFlatPtId;
        /// <summary>
        /// Stays -1 until the first flatValueChanged after SetOnline, which sets it and the read
        /// cursor to tart.FlatFirstGoodIx.
        /// </summary>
        private int firstFlatPtId;
        /// <summary>
        /// Set by zoneCountChng when the newest zone header is an end record; it switches
        /// QueryEndTest into its draining branch.
        /// </summary>
        private bool bEndFlag;

        /// <summary>
        /// Per-column decode layout of the current zone in buffer order, with time first; addZone
        /// rebuilds it and addDataObjects walks it to find each value's byte offset.
        /// </summary>
        private readonly List<ZoneFormat> lzf = new List<ZoneFormat>();

        /// <summary>
        /// Set to PreData whenever a new zone is added, to FirstData on that zone's first flat data
        /// record, and to PostData on the next one.
        /// </summary>
        private dataStateFlag dataState;
        /// <summary>
        /// Procedure and ramp of the current zone as derived in addZone; readFlatPoint computes
        /// creepFlag from them.
        /// </summary>
        private ProcedureType currProcType;
        private int currRampType;
        /// <summary>
        /// Chosen in addZone from the zone's instrument columns; when it is not None,
        /// addDataObjects builds a waveform for every point.
        /// </summary>
        private WaveType waveType;
        /// <summary>
        /// Option bits of the current zone header, tested through hasOption; bits 4 to 15 also give
        /// the camera interval.
        /// </summary>
        private ushort zoneOpt;
        /// <summary>
        /// Second option byte of the zone header; handleDMAMeasureAgain stores it and treats the
        /// value 1 as a request to reset the displacement offset.
        /// </summary>
        private byte zoneOpt2;

        
        /// <summary>
        /// Per-zone options read in addZone; on AresFovia geomInvert makes addDataObjects negate
        /// gap columns, and preloadDn negates force, velocity and displacement columns as well as
        /// the reference force.
        /// </summary>
        private bool geomInvert = false;
        private bool preloadDn = false;

        /// <summary>
        /// AresFovia only: set on a creep zone's first record when the ramp is
        /// DynamicCreepRecovery, and used in place of bitfield bit 0x80 to mark the recovery phase.
        /// </summary>
        private bool dmaRecoveryFlag = false;

        private readonly InstrumentType instrType;

        /// <summary>
        /// True from the first point of a recovery phase until the stress ratio falls below
        /// recoveryFrac, so RecoveryTimeOffset is written once per recovery.
        /// </summary>
        private bool recoveryTimeFind;
        /// <summary>
        /// Threshold for the ratio of current stress to the stress at the start of recovery; for
        /// example 60 over 100 gives 0.6, which is below it and ends the search.
        /// </summary>
        private const double recoveryFrac = 0.6321205588285577;

        /// <summary>
        /// Displacement subtracted from AresFovia oscillation displacement values by
        /// handleTransDispl; it is reset to 0 during the first zone's tickle setup and replaced
        /// when zoneOpt2 is 1.
        /// </summary>
        private double dmaDisplOffset = 0;

        #endregion
        #region Delegates

        public delegate void PointChange( int iPt );

        /// <summary>
        /// Signature of OnZoneChange, which is called with the new zone number.
        /// </summary>
        public delegate void ZoneChange( int iZone );

        #endregion

        #region singleEvents

        /// <summary>
        /// Receives each new waveform matrix; every use below checks it for null, so leaving it
        /// unset only skips display updates.
        /// </summary>
        private IInstrumentPointData pointDataSink;
        
        /// <summary>
        /// This is an object with an interface that represents the instrument's point data - will send waveforms to this so that they 
        /// display along with instrument data.
        /// </summary>
        public IInstrumentPointData PointDataSink
        {
            get
            {
                return pointDataSink;
            }
            set
            {
                pointDataSink = value;
            }
        }

        
        
        public int PgIndex
        {
            get
            {
                return pgIndex;
            }
        }
        
        public bool SupressData { get; set; }

        public bool CanWipeData
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The IsOnline guard keeps a second call from subscribing the handlers twice. It resets
        /// the read cursor to its sentinel state, clears the end flag, the idle count and the retry
        /// queue, and then has the results file take its setup from tart.
        /// </summary>
        public void SetOnline()
        {
            MainAppNotify.NotifyNoDialogDebug( "ResultsFileAresG2Online.SetOnline()", null );

            if( !IsOnline )
            {
                isOnline = true;
                Zone.OnValueChanged += zoneCountChng;
                FirstFlatPt.OnValueChanged += flatValueChanged;
                LastFlatPt.OnValueChanged += flatValueChanged;

                firstFlatPtId = -1;     // this is the first point of this zone,  it is the  FirstFlatPt value 
                currFlatPtId = 0;      //  this is the point in this zone we are reading the data from
                bEndFlag = false;

                tickleCount = 0;
                flatDataRetry.Clear();

                ( Results as ResultsFileAresG2 ).FromTart( tart );
            }
        }

        /// <summary>
        /// Unsubscribes only when online, but always clears the idle count and turns camera capture
        /// off; the CameraCapture setter ignores that request when no camera is found.
        /// </summary>
        public void SetOffline()
        {
            MainAppNotify.NotifyNoDialogDebug( "ResultsFileAresG2Online.SetOffline()", null );

            if( isOnline )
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
        /// Polled to decide whether the test is over. After an end zone it retries the queued
        /// records, asks the server for any still missing, goes offline once the record count
        /// equals the read cursor with no retries left, and otherwise drains records beyond the
        /// cursor. Without an end zone it goes offline only after TickleEndState has counted more
        /// than tickleTrigger idle polls, that is at least 11.
        /// </summary>
        public bool QueryEndTest()
        {
            //  bEndFlag is set to true when we get a zoneCnt change with zone type 14 in it.
            //  then do a final flatvalue changed .  at this point (when FlatLastGoodIx==FlatFirstGoodIx, 
            //  and last point in current points == currFlatPtId )

            if( bEndFlag && IsOnline )
            {
                // The record count is compared with currFlatPtId, which is normally one past the
                // last index read.
                int ilastFlatPt = Records.GetInt();
                bool bPatch = PatchData();
                // PatchResend runs only when PatchData left records unread, so the server is asked
                // for them before the next poll.
                if( !bPatch )
                    PatchResend();

                if( ilastFlatPt == currFlatPtId && bPatch )
                {
                    SetOffline();
                    return true;
                }
                else
                {
                    if( ilastFlatPt > currFlatPtId )
                    {
                        while( !processFlatPoints() )
                        {
                            // do nothing, its picking up the rest of the points left
                        }
                    }
                }
            }
            else
            {
                if( tickleCount > tickleTrigger )
                {
                    SetOffline();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Idle polls counted by TickleEndState; SetOnline and SetOffline reset it to 0.
        /// </summary>
        private int tickleCount;
        private const int tickleTrigger = 10;

        /// <summary>
        /// Counts a poll as idle when the record count equals the read cursor, and returns true
        /// only on the poll that brings the count to exactly tickleTrigger, while QueryEndTest
        /// needs it above that value. Polls that find new records do not reset the count.
        /// </summary>
        public bool TickleEndState()
        {
            int ilastFlatPt = Records.GetInt();
            if( ilastFlatPt == currFlatPtId )
            {
                tickleCount++;
                if( tickleCount == tickleTrigger )
                    return true;
            }
            return false;
        }


        #endregion

        #region Properties

        public bool IsOnline
        {
            get
            {
                return isOnline;
            }
        }

        /// <summary>
        /// Each of these properties looks up its entry in tart.TartDic on every access, so the
        /// values are live; initTartValues adds the keys in the constructor.
        /// </summary>
        public TartValue Zone
        {
            get
            {
                return tart.TartDic[TocDef.TOC_COUNT_ZONES] as TartValue;
            }
        }

        public TartValue Pts
        {
            get
            {
                return tart.TartDic[TocDef.TOC_COUNT_FLAT_PTS] as TartValue;
            }
        }

        public TartValue Records
        {
            get
            {
                return tart.TartDic[TocDef.TOC_COUNT_RECORDS] as TartValue;
            }
        }

        public TartValue FirstGoodPt
        {
            get
            {
                return tart.TartDic[TocDef.TOC_FLAT_IX_0] as TartValue;
            }
        }

        public TartValue LastGoodPt
        {
            get
            {
                return tart.TartDic[TocDef.TOC_FLAT_IX_LAST_PERSIST] as TartValue;
            }
        }

        public TartValue FirstFlatPt
        {
            get
            {
                return tart.TartDic[TocDef.TOC_FLAT_IX_FIRST_GOOD_THIS_PGM_RUN] as TartValue;
            }
        }

        public TartValue LastFlatPt
        {
            get
            {
                return tart.TartDic[TocDef.TOC_FLAT_IX_LAST_GOOD_THIS_PGM_RUN] as TartValue;
            }
        }

        /// <summary>
        /// Live last good flat index of this run, read through LastFlatPt.
        /// </summary>
        public int LastPoint
        {
            get
            {
                return LastFlatPt.GetInt();
            }
        }

        /// <summary>
        /// Raised at the end of addZone with the new zone number, while addZone's transaction is
        /// still open.
        /// </summary>
        public event ZoneChange OnZoneChange;

        public ResultsFile Results
        {
            get
            {
                return results;
            }
        }

        /// <summary>
        /// Enables the calculated-variable update that readFlatPoint makes while a zone is at its
        /// first data record.
        /// </summary>
        public bool DataCalcEnabled { get; set; }

        #endregion

        #region PrimaryHandlers

        /// <summary>
        /// Handler for changes to the first and last good flat indices of this run. The first call
        /// after SetOnline moves the read cursor to the first good index. Records are drained only
        /// when the last index changes to a non-negative value: processFlatPoints is looped until
        /// it reports the stored data fully read, and the queued untimely records are then retried.
        /// </summary>
        private void flatValueChanged( ITartWrap tw, TocDef tdChng )
        {
            int iFirstNewStored = tart.FlatFirstGoodIx;
            int iLastNewStored = tart.FlatLastGoodIx;

            if( firstFlatPtId == -1 )
            {
                firstFlatPtId = iFirstNewStored;
                currFlatPtId = firstFlatPtId;
            }

            if( tdChng == TocDef.TOC_FLAT_IX_LAST_GOOD_THIS_PGM_RUN && iLastNewStored >= 0 )
            {
                while( !processFlatPoints() )
                {
                    // do nothing, its picking up the rest of the points left
                }

                PatchData();
            }
        }

        /// <summary>
        /// Reads from currFlatPtId up to the stored last good index, at most MAXZONERECORDS + 1
        /// records per call, inside one results transaction. It then moves the cursor past the last
        /// handled index and reports whether the stored end was reached. For example, with the
        /// cursor at 100 and the last index at 2500, one call reads 100 to 2100 and returns false,
        /// and the next call reads 2101 to 2500 and returns true.
        /// </summary>
        private bool processFlatPoints()
        {
            int currPointCount = currFlatPtId;              // the number we set to for the last point favorably read.
            int iLastTartStored = tart.FlatLastGoodIx;      // last time we read the stored info.
            int pointCount = iLastTartStored - currFlatPtId;
            // The cap limits a long backlog to 2000 records past the cursor per call; callers loop
            // until the method returns true.
            int iStop = 
                ( pointCount > MAXZONERECORDS ) ?
                    ( currFlatPtId + MAXZONERECORDS ) :
                    iLastTartStored;
            bool bPntRead = false;
            // This is reached only when the cursor is already past the stored end, and it returns
            // true.
            if( currFlatPtId > iStop )
                return iLastTartStored <= currFlatPtId;

            // A -1 from StartTransaction aborts the read with a TartDBExeception before any record
            // is touched.
            int iTractRet = results.StartTransaction(false, 1000 );
            if ( iTractRet == -1 )
            {
                throw new TartDBExeception( (TartDBResult)(-10) );
            }
            
            try
            {
                for( int i = currFlatPtId; i <= iStop; i++ )
                {
                    int iPoint = readFlatPoint(i);

                    // Untimely records are queued for PatchData but still count as handled,
                    // because readFlatPoint has already stored their data.
                    if( iPoint == (int)TartDBResult.ZoneRecordUntimely )
                        flatDataRetry.Add(i);
                    else 
                    {
                        // On an error the loop stops without advancing currPointCount, so the next
                        // call starts again at the failing index; when the first index of the
                        // batch fails, the cursor still moves one past it because currPointCount
                        // started there.
                        if( iPoint <= 0 )       // there was an error
                            break;
                        bPntRead = true;
                    }

                    currPointCount = i;
                }

                // At most one camera image per batch, attached to the newest point.
                if( bPntRead )
                    addImage();

                results.EndTransaction();
            }
            catch
            {
                // Any exception from reading ends the transaction and is swallowed; the cursor
                // still advances to the point reached.
                results.EndTransaction();
            }

            // this is the last time we read TartStored, so record this point.

            currFlatPtId = currPointCount + 1;

            // return true only if the tart stored data was read completely
            return currFlatPtId >= iLastTartStored;
        }

        /// <summary>
        /// Re-reads one queued index into the shared buffers and reports whether tart now returns
        /// Ok; nothing is added to the results here.
        /// </summary>
        private bool retryFlatPoint( int ind )
        {
            int iRes = (int)TartDBResult.ResultNotSet;
            double dTestTime = 0;
            int izoneRecNum = 0;
            byte bty = 0;
            int dataSize = 0;
            int zoneRecSize = 0;

            //                    float[] dataRecBuf – FLOAT ARRAY TO RETURN POINT VALUES

            iRes = tart.GetFlatDataRow(ind, ref izoneRecNum, ref bty, ref dTestTime, ref dataSize, dataRecBuf, ref zoneRecSize, zoneRecBuf);

            bool bSave = ( iRes == (int)TartDBResult.Ok );

            return bSave;
        }
        
        /// <summary>
        /// reads tart buffered data to the graph display. can return 1 (data stored)/0 (zero to store)/-value (error or bad data).
        /// </summary>
        /// <param name="ind">the index or ID of the displayed point</param>
        /// <returns>the result code of reading the flat record</returns>

        private int readFlatPoint( int ind )
        {
            // Fills the shared dataRecBuf and zoneRecBuf with one flat record, and processes it
            // when the result is Ok or untimely. A zone number higher than currZoneId first adds a
            // zone. The record type then decides whether the data becomes a matrix point, an
            // instrument event or a gap mark.
            int iRes = (int)TartDBResult.ResultNotSet;
            double dTestTime = 0;
            int izoneRecNum = 0;
            byte bty = 0;
            int dataSize = 0;
            int zoneRecSize = 0;

            iRes = tart.GetFlatDataRow( ind, ref izoneRecNum, ref bty, ref dTestTime, ref dataSize, dataRecBuf, ref zoneRecSize, zoneRecBuf );

            bool bSave = ( iRes == (int)TartDBResult.Ok || iRes == (int)TartDBResult.ZoneRecordUntimely ); 

            if( bSave )
            {
                TartDataRecType zoneType;
                
                // Zone numbers rise through the run, so a larger one means this record opens a new
                // zone.
                if( izoneRecNum > currZoneId )
                {
                    ZoneRec zr = tart.GetZone( izoneRecNum );

                    DateTime dt = DateTime.FromFileTime( zr.FileTime );

                    // Records of test type 10 go through MultiWaveRemap: its own zone buffer gives
                    // the column list, and later each record is split into SubPtCnt points. Other
                    // types use zoneRecBuf directly, with its byte size divided by sizeof(int)
                    // giving the column count.
                    if( zr.TestType == 10 )
                    {
                        dataRemapper = new MultiWaveRemap( instrType, tart, zoneRecBuf );
                        int iCnt = dataRemapper.ZoneBuf.Length;
                        addZone( iCnt, izoneRecNum, zr, dataRemapper.ZoneBuf );
                    }
                    else 
                    {
                        dataRemapper = null;
                        int iCnt = zoneRecSize / sizeof( int );
                        addZone( iCnt, izoneRecNum, zr, zoneRecBuf );
                    }

                    // Resets the camera throttle to a fixed past time so that the new zone's first
                    // batch can capture at once, and recomputes the creep flag from the types
                    // addZone has just set.
                    lastImageTime = new DateTime( 2000, 1, 1 );
                    creepFlag = isCreepFlag( currProcType, currRampType );

                    dataState = dataStateFlag.PreData;
                }

                // The record type comes from the record's own byte flag, not from the zone header.
                zoneType = AresG2ID.DataRecordType( bty );

                if( zoneType == TartDataRecType.FlatDataRec )
                {
                    if( dataState == dataStateFlag.PreData )
                        dataState = dataStateFlag.FirstData;
                    else
                        if( dataState == dataStateFlag.FirstData )
                            dataState = dataStateFlag.PostData;

                    // With a remapper, each sub-point becomes its own matrix row.
                    if( dataRemapper != null )
                    {
                        for( int i = 0; i < dataRemapper.SubPtCnt; i++ )
                        {
                            float[] dataBuf = dataRemapper.RemapData( i, dataRecBuf );
                            addDataObjects( dataBuf, zoneType );
                        }
                    }
                    else
                        addDataObjects( dataRecBuf, zoneType );

                    // A data record may close a gap opened by setDataGap, and it becomes the last
                    // closing index.
                    querylogDataEvent( ind );
                    iLastClose = ind;
                }
                else if( zoneType == TartDataRecType.TartEventDef )
                    addTartEvent( dataRecBuf );

                else
                    setDataGap( ind, zoneType );

                // Runs while the state is FirstData, which covers the records right after a zone's
                // first data record; any error from the calculation is only traced.
                if( dataState == dataStateFlag.FirstData )
                {
                    if ( DataCalcEnabled )
                    {
                        try
                        {
                            // first data point in zone does not include a data calc update.
                            // we call it here. seems. by trial and error, to make this calc work
                            Results[Results.Count - 1].Matrix.AddAvailableCalculatedVariables();
                        }
                        catch ( Exception ex )
                        {
                            Trace.TraceError( "addZone() Calculator ex: " + ex.Message );
                        }
                    }
                }
            }
            return iRes;
        }

        #endregion
        #region SecondaryHandlers
        /// <summary>
        /// When the zone count changes, reads the newest zone header, at index count minus one. A
        /// header whose ZoneNumber is -1 is pulled from the server, waited for, and read again
        /// after a one-second sleep that blocks the calling thread. A category equal to EndDataRec
        /// marks the end of the test.
        /// </summary>
        private void zoneCountChng( ITartWrap tw, TocDef tdChng )
        {
            if( tdChng == TocDef.TOC_COUNT_ZONES )
            {
                int iLastZoneCnt = Zone.GetInt() - 1;
                if( iLastZoneCnt >= 0 )
                {
                    ZoneRec zr = tart.GetZone( iLastZoneCnt );
                    if( zr.ZoneNumber == -1 )
                    {
                        tart.PullObjectFromServer( TocDef.TOC_ZONE_REC, iLastZoneCnt );
                        tart.WaitTx( TocDef.TOC_ZONE_REC );

                        System.Threading.Thread.Sleep(1000);

                        zr = tart.GetZone( iLastZoneCnt );
                    }

                    // The category is the low four bits of Ident.
                    int iCategory = zr.Ident & 0xF;
                    if( iCategory == (int)TartDataRecType.EndDataRec )
                    {
                        bEndFlag = true;
                        // Forces a final drain right away rather than waiting for the next index
                        // change.
                        flatValueChanged( tw, TocDef.TOC_FLAT_IX_LAST_GOOD_THIS_PGM_RUN );
                        if( Records.GetInt() <= 1 )     // test aborted before collecting a datapoint
                        {
                            SetOffline();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Retries every queued index and marks each success as -1, then removes the marked entries
        /// in a second, backward pass so the first pass's indices stay valid. Returns true when the
        /// queue is empty, including when it was already empty.
        /// </summary>
        private bool PatchData()
        {
            for( int i = 0; i < flatDataRetry.Count; i++ )
            {
                if( retryFlatPoint( flatDataRetry[i] ) )
                {
                    flatDataRetry[i] = -1;
                }
            }
            for( int i = flatDataRetry.Count - 1; i >= 0; i-- )
            {
                if( flatDataRetry[i] == -1 )
                    flatDataRetry.RemoveAt(i);
            }
            bool bRes = flatDataRetry.Count == 0;
            return bRes;
        }

        /// <summary>
        /// Drops queued indices below tart.DataFirstGoodIx, then asks the server to resend each
        /// remaining record, and returns true only when nothing was left to ask for. For example, a
        /// queue of 40 and 900 with first good index 100 keeps 900, requests it and returns false.
        /// </summary>
        private bool PatchResend()
        {
            int iFirstGoodData = tart.DataFirstGoodIx;

            for( int i = flatDataRetry.Count - 1; i >= 0; i-- )
            {
                if( flatDataRetry[i] < iFirstGoodData )
                    flatDataRetry.RemoveAt(i);
            }

            for( int i = 0; i < flatDataRetry.Count; i++ )
                tart.PullObjectFromServer( TocDef.TOC_FLAT_REC, flatDataRetry[i] );

            bool bRes = flatDataRetry.Count == 0;
            return bRes;
        }

        #endregion
        #region Summary Functions

        /// <summary>
        /// Appends a zone for a new zone header inside one results transaction. It derives the
        /// procedure and ramp types and the camera and inversion options, and stores the start
        /// scalars. It rebuilds lzf and the matrix variables from varTypeList, stopping after
        /// zoneCnt entries or at the first 0. Finally it picks the waveform kind from the
        /// instrument columns present, records the zone number and raises OnZoneChange.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private int addZone( int zoneCnt, int zoneId, ZoneRec zr, int[] varTypeList )
        {
            using ( Transaction results = Transaction.On( Results )) 
            {
                AresTestID testId = (AresTestID)zr.TestType;
                zoneOpt = zr.ZoneOpt;
                zoneOpt2 = zr.ZoneOpt2;

                // Bits 4 to 15 of zoneOpt give the camera interval in seconds: zoneOpt 0x0035
                // gives 3, so 3000 ms.
                minImageTime = ( ( zoneOpt & 0xFFF0 ) >> 4 ) * 1000;
                CameraCapture = hasOption(AresG2ZoneOpt.CameraOn);
                geomInvert = hasOption(AresG2ZoneOpt.GeomInvert);
                preloadDn = hasOption(AresG2ZoneOpt.PreloadDN);

                currProcType = AresTartTest.GetAresProcType( testId );

                // to find a procedure factory iomatching pair, we supply an aproximation for procType, instead of none
                // we must get the procType from the rampType.  
                if( currProcType == ProcedureType.None )
                    currProcType = ProcedureType.Canned;

                currRampType = AresTartTest.GetAresRampType( testId );



                // The header's Ident gives the zone's record type; for EdataStressControl2 it
                // overrides the types derived from the test id.
                TartDataRecType zoneType = AresG2ID.DataRecordType( zr.Ident );

                // janky special case changes DMA to DNA
                if( zoneType == TartDataRecType.EdataStressControl2 )
                {
                    currProcType = ProcedureType.Dynamic;
                    currRampType = (int)DynamicRampType.Transient;
                }

                // end of the janky special case

                bool suppressCalibration = suppressCalibrationView( currProcType, currRampType );

                // construct new generic column

                int ix = Results.Count;

                // The new zone goes at the end (index Results.Count), which addDataObjects,
                // addImage and addTartEvent rely on when they use the last zone.
                ResultsZone currZone = Results.InsertZone( ix, currProcType, ResultsFile.AddDefaultVariables.True, FromExperiment.True, suppressCalibration, false );

                // These columns match what addTartEvent writes: time, integer id and
                // variable-length text.
                currZone.InstrumentEvents = new ResultsMatrix();
                currZone.InstrumentEvents.AddVariable( VariableConstants.TimeSeconds );
                currZone.InstrumentEvents.AddVariable( VariableConstants.EventId, ValueStorageType.Int32 );
                currZone.InstrumentEvents.AddVariable( VariableConstants.EventDescription, ValueStorageType.VariableLength );

                double iTickleForce = Double.NaN;
                double iTickleDisp = Double.NaN;
                // AresFovia with scalars enabled only: missing values become 0, preload-down
                // negates the force, and both values are multiplied by the constants shown before
                // they are stored on the zone.
                if( instrType == InstrumentType.AresFovia && tart.TartScalars.IsEnabled )
                {
                    iTickleForce = tart.TartScalars.GetDouble( ScriptScalar.MeasureDisplTorque );
                    iTickleDisp = tart.TartScalars.GetDouble( ScriptScalar.TickleDisplacement );
                    if( Double.IsNaN(iTickleForce) )
                        iTickleForce = 0.0;
                    if( Double.IsNaN(iTickleDisp) )
                        iTickleDisp = 0.0;

                    if( preloadDn )
                        iTickleForce *= -1.0;

                    iTickleForce *= 0.00980665;
                    iTickleDisp *= 0.001;

                    // Only the first zone sets the file-level reference values and restarts the
                    // measure-again offset at 0.
                    if( ix == 0 )
                    {
                        Results.ScalarPool.MainBucket[TartScalarIds.ReferencePreloadDirection].SetValue( (preloadDn ? -1.0 : 1.0 ) );
                        Results.ScalarPool.MainBucket[TartScalarIds.ReferenceForceOffset].SetValue( iTickleForce );
                        Results.ScalarPool.MainBucket[TartScalarIds.ReferenceDisplacementOffset].SetValue( iTickleDisp );
                        dmaDisplOffset = 0;
                    }

                    currZone.ScalarPool.MainBucket[TartScalarIds.ReferenceForceOffset].SetValue( iTickleForce );
                    currZone.ScalarPool.MainBucket[TartScalarIds.ReferenceDisplacementOffset].SetValue( iTickleDisp );

                }

                // The first zone's start time is also stored as the file's start time;
                // zoneStartTime feeds the recovery extrapolation in addDataObjects.
                if( ix == 0 )
                    Results.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].SetValue(zr.DTime);
                currZone.ScalarPool.MainBucket[ScalarIds.RunTimeAtStart].SetValue(zr.DTime);
                zoneStartTime = zr.DTime;


                currZone.ProcedureType = currProcType;
                currZone.RampType = currRampType;

                // A twist image ramp on a Canned procedure clears the file's procedure.
                if (currProcType == ProcedureType.Canned && currRampType == (int)TwistImageRampType.TwistImageRamp &&
                    Results.Procedure != null )
                {
                    Results.Procedure = null;
                }

                currZone.Name = string.Format("{0} - {1}", ProcedureFactoryGeneral.GetSubTypeNameStatic(currProcType,
                                             currRampType), zoneId);

                ResultsMatrix rm = currZone.Matrix;


                // lzf is rebuilt from scratch, with time placed first at buffer offset 0, ahead of
                // the listed columns.
                lzf.Clear();

                waveType = WaveType.None;
                uint bitFlags = 0;

                Guid varId = AresG2Variables.GetVariable(AresG2VariableIndex.Time);
                if( !rm.ContainsVariable(varId) )
                    rm.AddVariable( varId );

                int iCol = 0;
                ZoneFormat zfo = new ZoneFormat( TocDef.TOC_TIME, TartCast.TartTypeFloatArray );
                lzf.Add(zfo);

                // we always want this to be first ( column 0 ) i think.

                // columns in scriptware are reported in zoneheader bitfield order.

                OspRemapper ospRemap = new OspRemapper( zoneCnt, varTypeList );
                // OspRemapper gets the same varTypeList that the loop below walks, and
                // RemapOspData runs only with the OspDma option.
                ospRemap.CheckVariableList();
                if( hasOption( AresG2ZoneOpt.OspDma ) )
                    ospRemap.RemapOspData();

                // The lzf order must match the record's byte layout, because addDataObjects reads
                // values by a running offset.
                while( iCol < zoneCnt && varTypeList[iCol] != 0 )
                {
                    int iTocIndex = varTypeList[iCol];

                    TartCast ct = tart.GetObjType( (TocDef)iTocIndex );
                    zfo = new ZoneFormat( (TocDef)iTocIndex, ct );

                    // For float columns, active Ares variables get a matrix variable unless they
                    // are DummyData. Inactive ones keep their lzf slot with tc set to None, so
                    // their bytes are skipped rather than stored. Non-Ares tart floats map through
                    // GetTartVariable.
                    if( ct == TartCast.TartTypeFloatArray )
                    {
                        if( AresG2Variables.IsAresVariable( iTocIndex ) )
                        {
                            if( AresG2Variables.IsActiveAresVariable( (AresG2VariableIndex)iTocIndex, testId ) )
                            {
                                AresG2VariableIndex iType = (AresG2VariableIndex)iTocIndex; 

                                if( iType != AresG2VariableIndex.DummyData )
                                {
                                    varId = AresG2Variables.GetVariable( iType );

                                    if( !rm.ContainsVariable(varId) )
                                        rm.AddVariable( varId );
                                }
                            }
                            else
                            {
                                zfo.tc = TartCast.None;
                            }
                        }
                        else
                        {
                            varId = AresG2Variables.GetTartVariable((TocDef)iTocIndex, ct);
                            if (!rm.ContainsVariable(varId))
                                rm.AddVariable(varId);
                        }
                    }
                    else if( ct == TartCast.TartTypeCharArray || ct == TartCast.TartTypeShortArray )
                    {
                        // Char and short columns take their count and byte size from tart.
                        // addDataObjects stores one only when its count is 1, and reads it as an
                        // int; the matrix storage is Int16 for shorts and Int32 otherwise.
                        AresG2VariableIndex iType = (AresG2VariableIndex)iTocIndex;

                        zfo.cnt = tart.GetObjQty( zfo.td );
                        zfo.size = zfo.cnt * tart.GetObjSize( zfo.td );

                        if( iType != AresG2VariableIndex.DummyData )
                        {
                            if( AresG2Variables.IsAresVariable( iTocIndex ) )
                                varId = AresG2Variables.GetVariable( iType );
                            else
                                varId = AresG2Variables.GetTartVariable((TocDef)iTocIndex, ct);
                            if( !rm.ContainsVariable(varId) )
                            {
                                ValueStorageType vst = 
                                    ( ct == TartCast.TartTypeShortArray )  ?  ValueStorageType.Int16  :  ValueStorageType.Int32;
                                rm.AddVariable( varId, vst );
                            }
                        }
                    }
                    else if ( iTocIndex > 10000 && dataRemapper != null )
                    {
                        // Ids above 10000 come from the multi-wave remapper; each is one 4-byte
                        // value and gets a variable only when the remapper returns a non-empty id.
                        zfo.cnt = 1;
                        zfo.size = 4;
                        ct = TartCast.TartTypeFloatArray;
                        varId = dataRemapper.GetVariableFromId( iTocIndex );
                        if ( !rm.ContainsVariable( varId ) &  varId != Guid.Empty )
                            rm.AddVariable(varId);
                    }
                    else
                    {
                        // Other objects are not stored, but their sizes keep later offsets right.
                        // The instrument ones set bits in bitFlags: SR 1, SA 2, SD 4, CD 0x40, LA
                        // 0x10, LM 0x20.
                        TocDef td = (TocDef)iTocIndex;
                        if( td == TocDef.TOC_INSTR_SR ) bitFlags |= 0x00001;
                        else if( td == TocDef.TOC_INSTR_SA ) bitFlags |= 0x00002;
                        else if( td == TocDef.TOC_INSTR_SD ) bitFlags |= 0x00004;
                        else if( td == TocDef.TOC_INSTR_CD ) bitFlags |= 0x00040;
                        if( td == TocDef.TOC_INSTR_LA ) bitFlags |= 0x00010;
                        else if( td == TocDef.TOC_INSTR_LM ) bitFlags |= 0x00020;

                        zfo.cnt = tart.GetObjQty( zfo.td );
                        zfo.size = zfo.cnt * tart.GetObjSize( zfo.td );
                    }
                    lzf.Add(zfo);
                    iCol++;
                }

                iCol++;

                // bitFlags must match exactly. SR+SA+SD (7) gives Shear, and LA+LM (48) gives
                // Linear. Those three plus CD (71) give LinearOSP or Orthogonal depending on the
                // OspDma option. Any other mix, such as 7 plus LA (23), clears the sink's waveform
                // and leaves None. DETA tests always get None.
                if( testId == AresTestID.DETA )
                {
                    waveType = WaveType.None;
                }
                else if( bitFlags == 7 )
                {
                    waveType = WaveType.Shear;
                }
                else if( bitFlags == 48 )
                {
                    waveType = WaveType.Linear;
                }
                // use shear orthogonal
                else if( bitFlags == (1+2+4+64) )
                {
                    waveType = hasOption(AresG2ZoneOpt.OspDma) ? WaveType.LinearOSP : WaveType.Orthogonal;
                }
                else
                {
                    if( pointDataSink != null )
                        pointDataSink.SetLastWaveformMatrix( null, AresG2PointDataDefs.PointGraphTypeNone );
                }


                currZoneId = zoneId;
                currZoneColCnt = iCol;

                
                if( OnZoneChange != null )
                    OnZoneChange(currZoneId);
            }

            return currZoneId;
        }

        
        /// <summary>
        /// Conditional DEBUG drops calls to this method from builds without that symbol. It walks
        /// varTypeList with the same stopping rule as addZone and looks up each Ares column's unit
        /// text and scale into locals.
        /// </summary>
        [ Conditional( "DEBUG" ) ]
        [ SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "1#" ) ]
        [ SuppressMessage( "Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "2#" ) ]
        private void dbCheckVars( int zoneCnt, int[] varTypeList )
        {
            int iCol = 0;
            while( iCol < zoneCnt && varTypeList[iCol] != 0 )
            {
                int iTocIndex = varTypeList[iCol];

                bool bIsAres = AresG2Variables.IsAresVariable( iTocIndex );

                AresG2VariableIndex iType = (AresG2VariableIndex)iTocIndex;

                if( bIsAres )
                {
                    Variable tv = VariablesManager.Instance.FindVariable( AresG2Variables.GetVariable( iType ) );
                    
                    string varUnit = 
                        ( tv.UnitType.Units.Count == 0 ) ? 
                            "none"
                            : tv.UnitType.Units[0].ToString();

                    double scale = AresScaling.TweakScaling( (TocDef)iTocIndex, 1.0, instrType );
                }

                iCol++;
            }
        }

        #endregion

        #region addData Objects

        /// <summary>
        /// Appends one point to the newest zone's matrix by walking lzf over dataBuf as raw bytes.
        /// val is the byte offset and is advanced by every format's size, while ix is the matrix
        /// column and is advanced only for values actually stored. It then applies point validity,
        /// creep-recovery scalars and waveform attachments, backs the point up, and returns the new
        /// point count.
        /// </summary>
        private unsafe int addDataObjects( float[] dataBuf, TartDataRecType recordType )
        {
            int val = 0;
            int ix = 0;
            // Start-of-zone scalars are written only while the state is FirstData.
            bool firstRecord = ( dataState == dataStateFlag.FirstData );

            int iCol = Results.Count - 1;
            ResultsZone currZone = Results[iCol];

            ResultsMatrix rm = currZone.Matrix;

            int pt = rm.PointCount;

            using ( Transaction result = Transaction.On( rm ))
            {
                rm.AddPoint();

                uint bitfield = 0;
                double dKineticEngy = 0.0;
                double dTransStress = 0.0;
                double dTransDispl = 0.0;
                double dLastVel = 0.0;
                double dLastTime = 0.0;

                // Pinning lets the float buffer be read at any byte offset; floats and ints are
                // both read straight from it.
                fixed(float* pBuf = dataBuf)
                {
                    byte* bRead = (byte*)pBuf;
                    foreach( ZoneFormat zf in lzf )
                    {
                        if( zf.tc == TartCast.TartTypeFloatArray )
                        {
                            float prebuf = *(float*)(bRead + val);

                            // Scaling happens before inversion, so both the stored values and the
                            // start scalars are scaled and then sign-corrected.
                            float fVal = AresScaling.TweakScaling(zf.td, prebuf, instrType);

                            // special functions needed for DMA geometry and Preload inversion
                            if( instrType == InstrumentType.AresFovia )
                            {
                                if( geomInvert )
                                {
                                    switch( zf.td )
                                    {
                                      case TocDef.TOC_CALC_GAP:
                                      case TocDef.TOC_GEOMETRY_GAP:
                                          fVal = -fVal;
                                          break;
                                    }
                                }

                                if( preloadDn )
                                {
                                    switch( zf.td )
                                    {
                                      case TocDef.TOC_N_FORCE:
                                      case TocDef.TOC_I_RAW_FORCE:
                                      case TocDef.TOC_I_FORCE:
                                      case TocDef.TOC_O_OSC_LIN_VELO:
                                      case TocDef.TOC_O_OSCIL_DISPLACEMENT:
                                      case TocDef.TOC_O_FORCE:
                                          fVal = -fVal;
                                          break;
                                    }
                                }
                            }

                            // DummyData floats are decoded but neither stored nor given a matrix
                            // column.
                            if( zf.td != TocDef.TOC_DUMMY_DATA )
                            {
                                rm.SetValue( ix, pt, fVal );
                                ix++;
                            }
                            if( firstRecord )
                            {
                                switch( zf.td )
                                {
                                  case TocDef.TOC_CALC_STRESS:
                                      currZone.ScalarPool.MainBucket[ScalarIds.TorqueAtStart].SetValue(fVal);
                                      break;
                                  case TocDef.TOC_CALC_STRAIN:
                                      currZone.ScalarPool.MainBucket[ScalarIds.DisplacementAtStart].SetValue(fVal);
                                      break;
                                  case TocDef.TOC_GEOMETRY_GAP:
                                      currZone.ScalarPool.MainBucket[ScalarIds.GapAtStart].SetValue(fVal);
                                      break;
                                  case TocDef.TOC_I_FORCE:
                                      currZone.ScalarPool.MainBucket[ScalarIds.ForceAtStart].SetValue(fVal);
                                      break;
                                  case TocDef.TOC_O_OSCIL_DISPLACEMENT:
                                      currZone.ScalarPool.MainBucket[ScalarIds.LinearDisplacementAtStart].SetValue(
                                          fVal );
                                      // The first displacement may become the measure-again
                                      // offset, so handleDMAMeasureAgain must run before
                                      // handleTransDispl below uses that offset.
                                      handleDMAMeasureAgain( currZone, fVal );
                                      break;
                                }
                             }

                            // Creep zones keep this point's stress, time, displacement and
                            // velocity for the recovery logic after the loop.
                            if ( creepFlag )
                            {
                                switch ( zf.td )
                                {
                                  case TocDef.TOC_CALC_STRESS:
                                  case TocDef.TOC_I_FORCE:
                                      dTransStress = fVal;
                                      break;
                                  case TocDef.TOC_TIME:
                                      dLastTime = fVal;
                                      break;
                                  case TocDef.TOC_CALC_STRAIN:
                                  case TocDef.TOC_O_OSCIL_DISPLACEMENT:
                                      dTransDispl = fVal;
                                      break;
                                  case TocDef.TOC_CALC_ANG_VELOCITY:
                                  case TocDef.TOC_O_OSC_LIN_VELO:
                                      dLastVel = fVal;
                                      break;
                                }
                            } 

                            // Rewrites the displacement just stored at column ix - 1 with the
                            // offset removed; ix has already been advanced.
                            if( instrType == InstrumentType.AresFovia && zf.td == TocDef.TOC_O_OSCIL_DISPLACEMENT )
                            {
                                handleTransDispl( rm, ix - 1, pt, fVal );
                            }

                        }
                        else if( ( zf.tc == TartCast.TartTypeShortArray || zf.tc == TartCast.TartTypeCharArray ) && zf.cnt == 1 )
                        {
                            // Reads 4 bytes as an int even for short columns; columns with a count
                            // other than 1 are skipped only by offset.
                            int dataVal = *(int*)(bRead + val);
                            rm.SetValue( ix, pt, dataVal );
                            if( zf.td == TocDef.TOC_BITFLAG )
                                bitfield = (uint)dataVal;

                            if( zf.td == TocDef.TOC_VESC_UV && firstRecord )
                                handleUVScaling( currZone );

                            ix++;
                        }
                        val += zf.size;
                    }
                }

                // Bit 0x400000 of the TOC_BITFLAG value marks the point invalid.
                if( ( bitfield & 0x400000 ) != 0 )
                    rm.SetPointInvalid( pt );

                // On a creep zone's first record in recovery, the displacement at zone start is
                // extrapolated from the last point before recovery. For example, with displacement
                // 0.5, velocity 0.01, last time 100 and zone start 105, rdist is 0.55.
                if( creepFlag )
                {
                    if( firstRecord )
                    {
                        if( instrType == InstrumentType.AresFovia )
                            dmaRecoveryFlag = ( currZone.RampType == (int)DynamicRampType.DynamicCreepRecovery );
                    }
                    // AresFovia marks recovery by the ramp type, other instruments by bit 0x80 of
                    // the bitfield.
                    bool bFlag = ( instrType == InstrumentType.AresFovia ) ? dmaRecoveryFlag : ( bitfield & 0x80 ) != 0;
                    if( firstRecord && bFlag )
                    {
                        double dt = ( zoneStartTime - creepLastTime );
                        double rdist = creepLastDisp + creepLastVel * dt;
                        recoveryTimeFind = true;
                        oldTransStress = dTransStress;

                        if( instrType == InstrumentType.AresStrain )
                        {
                            currZone.ScalarPool.MainBucket[ScalarIds.RecoveryTorque].SetValue(creepLastStress);
                            currZone.ScalarPool.MainBucket[ScalarIds.RecoveryDisplacement].SetValue(rdist);
                        }
                        else if( instrType == InstrumentType.AresDma || instrType == InstrumentType.AresFovia )
                        {
                            currZone.ScalarPool.MainBucket[ScalarIds.RecoveryForce].SetValue(creepLastStress);
                            currZone.ScalarPool.MainBucket[ScalarIds.RecoveryLinearDisplacement].SetValue(rdist);
                        }
                        double dGap = Results[Results.Count - 1].ScalarPool.MainBucket[ScalarIds.GapAtStart].GetNumericValue();
                        Results[Results.Count - 1].ScalarPool.MainBucket[ScalarIds.RecoveryGap].SetValue(dGap);
                    }
                    // During recovery the last-point values are set to 0; otherwise they track
                    // this point, so a recovery zone's first record sees the last point before it.
                    // These fields persist across zones.
                    creepLastStress = (bFlag) ? 0 : dTransStress;
                    creepLastDisp = (bFlag) ? 0 : dTransDispl;
                    creepLastVel = (bFlag) ? 0 : dLastVel;
                    creepLastTime = (bFlag) ? 0 : dLastTime;

                    if( bFlag && recoveryTimeFind )
                    {
                        // A zero starting stress gives ratio 0, which records the time on the
                        // first recovery point itself.
                        double dRatio = ( oldTransStress != 0.0 ) ? dTransStress / oldTransStress : 0.0;

                        if( dRatio < recoveryFrac )
                        {
                            recoveryTimeFind = false;
                            Results[Results.Count - 1].ScalarPool.MainBucket[ScalarIds.RecoveryTimeOffset].SetValue( dLastTime );
                        }
                    }
                }

                if( waveType != WaveType.None )
                {
                    // Orthogonal uses the OSP builder and graph id, while Shear, Linear and
                    // LinearOSP use the oscillation ones. The sink, if set, gets every waveform,
                    // but the waveform is attached to the point only when the zone has WaveOn.
                    ResultsMatrix waveformMatrix = 
                        ( waveType == WaveType.Orthogonal ) ? 
                            buildOspWaveformMatrix( waveType ) :
                            buildOscWaveformMatrix( waveType ); 

                    Guid waveId = 
                        ( waveType == WaveType.Orthogonal ) ?
                            AresG2PointDataDefs.PointGraphOspTypeWaveform :
                            AresG2PointDataDefs.PointGraphTypeWaveform;
                    
                    // send new waveform object to the doctab manager

                    if( pointDataSink != null )
                        pointDataSink.SetLastWaveformMatrix( waveformMatrix, waveId );

                    //attachment here

                    if( ( zoneOpt & (ushort)AresG2ZoneOpt.WaveOn ) != 0 )
                        rm.AddPointAttachment(
                            pt,
                            new Attachment(
                                AttachmentType.Matrix,
                                waveformMatrix,
                                AttachmentVisualNotification.Generic,
                                waveId));
                }
                else if( ( zoneOpt & (ushort)AresG2ZoneOpt.WaveOn ) != 0 && currZone.ProcedureType == ProcedureType.Extended )
                {
                    // Step-flow twist ramps attach the instrument's data log instead, and only
                    // when it has points.
                    if( currZone.RampType == (int)TwistImageRampType.TwistStepFlowRamp )
                    {

                        Guid waveId;
                        ResultsMatrix waveformMatrix = buildStdyMatrix( out waveId );
                        if( waveformMatrix != null )
                        {
                            if( waveformMatrix.PointCount > 0 )
                            {
                                rm.AddPointAttachment( pt, new Attachment( AttachmentType.Matrix, waveformMatrix, AttachmentVisualNotification.Generic, waveId ) );
                                if( pointDataSink != null )
                                    pointDataSink.SetLastWaveformMatrix( waveformMatrix, waveId );
                            }
                        }
                    }

                }
                currZone.BackupPoint(pt);
                pt = rm.PointCount;
            }
            return pt;
        }
        #endregion
        #region other functions

        /// <summary>
        /// Resolved again on every access from the application; null unless the application is an
        /// IHasInstrument whose instrument is an IImageProvider.
        /// </summary>
        IImageProvider Camera
        {
            get
            {
                IImageProvider cam = null;
                IHasInstrument ihi = MainApp.App as IHasInstrument;
                if( ihi != null )
                    if( ihi.Instrument != null )
                        cam = ihi.Instrument as IImageProvider;
                return cam;
            }
        }

        /// <summary>
        /// Called on the first record that has a TOC_VESC_UV column. It copies the instrument's UV
        /// scaling factor and offset into its general scalars and adds those scalar objects to the
        /// zone's bucket; it does nothing unless the application instrument is an AresG2Instrument.
        /// </summary>
        private void handleUVScaling( ResultsZone z )
        {
            IHasInstrument ihi = MainApp.App as IHasInstrument;
            if( ihi != null )
            {
                AresG2Instrument aresInstr = ihi.Instrument as AresG2Instrument;
                if( aresInstr != null )
                {
                    aresInstr.GeneralScalars.Bucket[RheologyScalarIds.UVScaleFactor].SetNumericValue( (double) aresInstr.SuperTart.TartDic.GetTV( TocDef.TOC_VESC_UV_SCALING_FACTOR ).GetFloat() );
                    aresInstr.GeneralScalars.Bucket[RheologyScalarIds.UVScaleOffset].SetNumericValue( (double) aresInstr.SuperTart.TartDic.GetTV( TocDef.TOC_VESC_UV_SCALING_OFFSET ).GetFloat() );
                    z.ScalarPool.MainBucket.Add( aresInstr.GeneralScalars.Bucket[RheologyScalarIds.UVScaleFactor] );
                    z.ScalarPool.MainBucket.Add( aresInstr.GeneralScalars.Bucket[RheologyScalarIds.UVScaleOffset] );
                }
            }
        }
        
        /// <summary>
        /// Reads false and ignores writes when no camera is found, so cameraOn keeps its previous
        /// value in that case.
        /// </summary>
        private bool CameraCapture
        {
            get 
            {
                return ( Camera != null ) ? cameraOn : false;
            }
            set
            {
                if( Camera != null )
                    cameraOn = value;
            }
        }


        /// <summary>
        /// Time of the last captured image; readFlatPoint resets it for each new zone.
        /// </summary>
        private DateTime lastImageTime;
        private bool cameraOn;

        /// <summary>
        /// Attaches a JPEG of the current camera frame to the newest point when capture is on and
        /// more than minImageTime ms have passed since the last image. With minImageTime 0 it
        /// captures once, then clears the zoneOpt bit with value 4 and turns capture off. Any
        /// exception is only traced.
        /// </summary>
        private void addImage()
        {
            try
            {
                int col = Results.Count - 1;
                ResultsZone currZone = Results[col];

                ResultsMatrix rm = currZone.Matrix;
                int pt = rm.PointCount - 1;

                if( CameraCapture )
                {
                    if( pt >= 0 )
                    {
                        DateTime t = DateTime.Now;
                        if( ( t - lastImageTime ).TotalMilliseconds > minImageTime )
                        {
                            Image bmap = Camera.CaptureImage;
                            if( bmap != null )
                            {
                                Attachment att = ImageHelper.MakeAttachment( bmap, ImageFormat.Jpeg );
                                rm.AddPointAttachment( pt, att );
                                if( minImageTime == 0 )
                                {
                                    zoneOpt = (ushort)( zoneOpt & ~4 );
                                    CameraCapture = false;
                                }
                                lastImageTime = t;
                            }
                        }
                    }
                }
            }
            catch( Exception ex )
            {
                Trace.WriteLine( "AddImage Exception: " + ex.Message );
            }
        }

        /// <summary>
        /// Decodes an event record and appends its time, id and description to the zone's
        /// InstrumentEvents. Events that arrive before the zone has any data point are dropped, and
        /// script events get their text from parseScriptEvent.
        /// </summary>
        private void addTartEvent( float[] dataBuf )
        {
            int iCol = Results.Count - 1;
            ResultsZone currZone = Results[iCol];
            ResultsMatrix rm = currZone.Matrix;
            int pt = rm.PointCount;

            if( pt > 0 )
            {

                double timeValue;
                Int32 eventId;
                String eventDescr = tart.GetEventString( dataBuf, out eventId, out timeValue );

                if( eventId == scriptEventId )
                    eventDescr = parseScriptEvent( dataBuf );

                ResultsMatrix rmEvents = currZone.InstrumentEvents;

                if( rmEvents != null )
                {
                    rmEvents.AddPoint();

                    int iPtEvents = rmEvents.PointCount - 1;

                    rmEvents.SetValue( VariableConstants.TimeSeconds, iPtEvents, (double)timeValue, FromExperiment.False );
                    rmEvents.SetValue( VariableConstants.EventId, iPtEvents, (int)eventId, FromExperiment.False );
                    rmEvents.SetValue( VariableConstants.EventDescription, iPtEvents, eventDescr, FromExperiment.False );
                }
            }
        }

        /// <summary>
        /// Open-gap state: iStartGap is -1 when no gap is open, gapType is the record type that
        /// opened it, and iLastClose is the last data index seen.
        /// </summary>
        TartDataRecType gapType;
        int iStartGap = -1;
        int iLastClose;

        /// <summary>
        /// Only the first non-data record opens a gap; later ones leave its start and type alone
        /// until a data record closes it.
        /// </summary>
        private void setDataGap( int iRecordInd, TartDataRecType recordType )
        {
            if( iStartGap == -1 )
            {
                gapType = recordType;
                iStartGap = iRecordInd;
            }
        }

        /// <summary>
        /// Closes an open gap on a data record and returns true; a gap whose type is GapDataRec is
        /// not closed here.
        /// </summary>
        private bool querylogDataEvent( int iRecordInd )
        {
            if( iStartGap != -1 && gapType != TartDataRecType.GapDataRec )
            {
                int iEnd = iRecordInd;
                if( iEnd > 0 )
                {
                    iLastClose = iEnd;
                }
                iStartGap = -1;
                gapType = TartDataRecType.GapDataRec;
                return true;
            }
            return false;
        }

        const int scriptEventId = 0x780;  // large ming script event
        const int JamScriptBit = 0x00001000;

        /// <summary>
        /// Reads the code from ff[2]; when bit 0x1000 is set it is a jam event. Otherwise the text
        /// shows the code in hex followed by ff[3], so ff[2] of 26 gives ScriptEvent 0x1A followed
        /// by ff[3].
        /// </summary>
        string parseScriptEvent( float[] ff )
        {
            int jamCode = (int)ff[2];
            if( ( JamScriptBit & jamCode ) == JamScriptBit )
                return parseJamEvent( ff );
            return "ScriptEvent 0x" + jamCode.ToString("X") + " : " + ff[3].ToString();
        }

        /// <summary>
        /// Clears bit 0x1000 from the code to get the JamTestId and lets the instrument's JamVector
        /// build the text; without a tart instrument it returns a fixed message.
        /// </summary>
        string parseJamEvent( float[] ff )
        {
            IHasInstrument ihi = MainApp.App as IHasInstrument;
            if( ihi != null )
            {
                ITartInstrument itart = ihi.Instrument as ITartInstrument;
                if( itart != null )
                {
                    int jamCode = (int)ff[2];
                    JamTestId jamTestId = (JamTestId)(jamCode & ~0x1000);
                    return itart.JamVector.BuildJamEvent( jamTestId, ff );
                }
            }
            return "invalid JamEvent";
        }

        /// <summary>
        /// Picks the graph id and the data-log variable from the log trigger. A torque trigger
        /// gives the step flow-rate graph over measured torque; any other trigger gives the step
        /// stress graph over motor velocity. Returns null and an empty id when the application is
        /// not an instrument host.
        /// </summary>
        private ResultsMatrix buildStdyMatrix( out Guid waveId )
        {

            waveId = Guid.Empty;
            
            IHasInstrument ihi = MainApp.App as IHasInstrument;
            if( ihi != null )
            {
                ITartInstrument itart = ihi.Instrument as ITartInstrument;
                Seq1Semaphore seqType = itart.DataLog.Trigger;

                waveId =  (seqType == Seq1Semaphore.DataLogOnTq) ? 
                    AresG2PointDataDefs.PointGraphTypeStepFlowRate : 
                    AresG2PointDataDefs.PointGraphTypeStepStress;

                Guid motorVariableId = ( seqType == Seq1Semaphore.DataLogOnTq ) ?  TartScalarIds.CntrlXducerTorqueMeasG :  MotorControlBase.CntrlMotorCurrVelG;

                // seconds = -1 causes whole buffer to be drawn...
                ResultsMatrix rm = itart.DataLog[motorVariableId].BuildMatrix(-1);
                return rm;
                

            }
            else
                return null;
        }

        /// <summary>
        /// Tests an option bit against the current zone's zoneOpt, which addZone replaces per zone
        /// and addImage may change.
        /// </summary>
        bool hasOption( AresG2ZoneOpt opt )
        {
            return ( (ushort)opt & zoneOpt ) != 0;
        }

        /// <summary>
        /// Only Canned procedures with ScriptRampOSC suppress the calibration view.
        /// </summary>
        bool suppressCalibrationView( ProcedureType procType, int rampType )
        {
            if( procType == ProcedureType.Canned && rampType == (int)CannedRampType.ScriptRampOSC )
                return true;
            return false;
        }

        /// <summary>
        /// True only for Transient procedures with one of the listed ramp codes; readFlatPoint
        /// evaluates it once per zone.
        /// </summary>
        bool isCreepFlag( ProcedureType procType, int rampType )
        {
            if( procType == ProcedureType.Transient )
            {
                switch( rampType )
                {
                  case 1:
                  case 12:
                  case 13:
                  case 14:
                  case 16:
                  case 23:
                  case 25:
                  case 27:
                  case 33:
                      return true;
                }
            }
            return false;
        }

        /// <summary>
        /// AresFovia only: stores zoneOpt2 on the zone and, when it is 1, takes this first
        /// displacement as the new offset; otherwise the offset carries over from earlier zones.
        /// The offset in use is stored as MeasAgainOffset.
        /// </summary>
        private void handleDMAMeasureAgain ( ResultsZone z, float displStart )
        {
            if ( instrType == InstrumentType.AresFovia )
            {
                z.ScalarPool.MainBucket[TartScalarIds.ProcedureMeasureAgainAfterEquil].SetValue( zoneOpt2 );
                if ( zoneOpt2 == 1 )
                    dmaDisplOffset = displStart;
                z.ScalarPool.MainBucket[TartScalarIds.MeasAgainOffset].SetValue( dmaDisplOffset );
            }
        }


        /// <summary>
        /// Overwrites the stored value with raw minus dmaDisplOffset; for example, raw 1.25 with
        /// offset 1.0 stores 0.25.
        /// </summary>
        private void handleTransDispl( ResultsMatrix rm, int iCol, int ipt, float rawDisplacement )
        {
            double newDisplacement = rawDisplacement - dmaDisplOffset;
            rm.SetValue( iCol, ipt, newDisplacement );
        }

        #endregion
        #region fields
        /// <summary>
        /// Set per zone in readFlatPoint; null for zones whose test type is not 10.
        /// </summary>
        private ITartDataRemap dataRemapper;

        private const int maxProcessPts = MAXZONERECORDS;

        /// <summary>
        /// Batch cap for processFlatPoints and the int capacity of zoneRecBuf; MAXDATAFLOATS is the
        /// float capacity of dataRecBuf.
        /// </summary>
        private const int MAXZONERECORDS = 2000;
        private const int MAXDATAFLOATS = 200;
        /// <summary>
        /// Both buffers are reused by every readFlatPoint and retryFlatPoint call, so a record's
        /// data must be used up before the next read.
        /// </summary>
        private readonly int[] zoneRecBuf = new int[MAXZONERECORDS];
        private readonly float[] dataRecBuf = new float[MAXDATAFLOATS];

        /// <summary>
        /// Creep state set per zone by readFlatPoint; the creepLast values carry the last point
        /// before recovery across zones.
        /// </summary>
        private bool creepFlag;
        double creepLastStress;
        double oldTransStress;
        double creepLastDisp;
        double creepLastVel;
        double creepLastTime;

        /// <summary>
        /// Start time of the current zone, taken from its header in addZone.
        /// </summary>
        double zoneStartTime;

        /// <summary>
        /// Overwritten from each zone header in addZone.
        /// </summary>
        private int minImageTime = 1000;  // milliseconds

        #endregion
        #region underConstruction

        /// <summary>
        /// Uses the given results file or creates a ResultsFileAresG2, stamps it with the
        /// instrument type, sets the cursor sentinels so the first record is treated as a new zone,
        /// and registers the tart keys the properties read. The object starts offline until
        /// SetOnline.
        /// </summary>
        public ResultsFileAresG2Online( ResultsFile rf, ISuperTartDB tart, int pgIndex, InstrumentType instrType )
        {
            this.pgIndex = pgIndex;

            this.tart = tart;
            this.instrType = instrType;
            isOnline = false;
            results = rf ?? new ResultsFileAresG2();
            results.InstrumentType = instrType;

            currZoneId = -1;
            currFlatPtId = 0;
            firstFlatPtId = -1;

            initTartValues();
            dataState = dataStateFlag.None;
        }

        /// <summary>
        /// Adds each counting and flat-index key to tart.TartDic if it is missing, so the property
        /// getters find an entry; keys already present are left alone.
        /// </summary>
        public void initTartValues()
        {
            if( !tart.TartDic.HasKey( TocDef.TOC_COUNT_FLAT_PTS ) )
                tart.TartDic.Add( TocDef.TOC_COUNT_FLAT_PTS );

            if( !tart.TartDic.HasKey( TocDef.TOC_COUNT_RECORDS ) )
                tart.TartDic.Add( TocDef.TOC_COUNT_RECORDS );

            if( !tart.TartDic.HasKey( TocDef.TOC_COUNT_ZONES ) )
                tart.TartDic.Add( TocDef.TOC_COUNT_ZONES );

            if( !tart.TartDic.HasKey( TocDef.TOC_FLAT_IX_0 ) )
                tart.TartDic.Add( TocDef.TOC_FLAT_IX_0 );

            if( !tart.TartDic.HasKey( TocDef.TOC_FLAT_IX_LAST_PERSIST ) )
                tart.TartDic.Add( TocDef.TOC_FLAT_IX_LAST_PERSIST );

            if( !tart.TartDic.HasKey( TocDef.TOC_FLAT_IX_FIRST_GOOD_THIS_PGM_RUN ) )
                tart.TartDic.Add( TocDef.TOC_FLAT_IX_FIRST_GOOD_THIS_PGM_RUN );

            if( !tart.TartDic.HasKey( TocDef.TOC_FLAT_IX_LAST_GOOD_THIS_PGM_RUN ) )
                tart.TartDic.Add( TocDef.TOC_FLAT_IX_LAST_GOOD_THIS_PGM_RUN );
        }
        #endregion

        /// <summary>
        /// Waveform kind of the current zone as chosen in addZone; Orthogonal is the only kind
        /// built by the OSP builder.
        /// </summary>
        private enum WaveType
        {
            None = 0,
            Shear = 1,
            Linear = 2,
            Orthogonal = 3,
            LinearOSP = 4
        }
    }
}
