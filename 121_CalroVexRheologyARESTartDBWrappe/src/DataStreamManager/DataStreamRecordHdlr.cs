/*
 * Turns one channel's binary data stream into zones and points of an IResultsFile while the stream
 * is still growing. ZoneCheckerAsync polls every 100 ms: checkZone refreshes the zone table from
 * the TART database and detects the end zone, then pointChecker walks new record indexes. For each
 * one, checkRecord locates the record and reads it into a shared buffer, and processRecord appends
 * it as a point. Records are handled strictly in order, lastProcessedRecord marks progress, and
 * FileState reports Reading, Error or Closed.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    /// <summary>
    /// Raised when a record cannot be handled, such as a zone whose record size does not fit the
    /// read buffer or a record whose ident is neither Data nor Event.
    /// </summary>
    public class DataStreamException : Exception
    {
        public DataStreamException() { }
        public DataStreamException(string message) : base(message) { }
        public DataStreamException(string message, System.Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// Class to handle processing of dynamically read binary records from the instrument
    /// into a CommonResultsHandler format.
    /// </summary>
    public class DataStreamRecordHdlr
    {
        const bool verbose = true;
        private const int dataSleep = 100;
        /// <summary>
        /// Upper bound on the records handled in one polling pass.
        /// </summary>
        const long MaxProcessPts = 20000;
        private ISuperTartDB tartWrap;
        private NativeReadWriter reader;
        private DataChannel channelId;
        private List<ZoneRec> zones;
        /// <summary>
        /// Size of dataBuffer; a zone whose DataSize reaches it is rejected in checkRecord.
        /// </summary>
        const int MAX_DATA_RECORD = 1024;
        /// <summary>
        /// Index of the last record added to results; resetCounters sets it to -1, so processing
        /// starts at record 0.
        /// </summary>
        private long lastProcessedRecord;
        private long finalRecord;
        private bool hasEndZone = false;
        private bool allProcessed = false;
        /// <summary>
        /// Cached stream length; checkRecord asks the reader again only when a record ends beyond
        /// it.
        /// </summary>
        private long lastFileLength;
        /// <summary>
        /// Highest record zone index seen so far; a record with a larger ZoneIndex starts a new
        /// results zone.
        /// </summary>
        private int currentZoneIndex;
        /// <summary>
        /// Filled by checkRecord and read by processRecord for the same record, so the two calls
        /// must stay paired and in that order.
        /// </summary>
        private readonly byte[] dataBuffer = new byte[MAX_DATA_RECORD];
        private readonly System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();
        /// <summary>
        /// Maps a record's ZoneIndex to the position of its results zone in the results file.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, int> zoneMap = new System.Collections.Generic.Dictionary<int, int>();

        /// <summary>
        /// Variable ids for the three matrix columns that AddZone declares and processRecord fills,
        /// in that order.
        /// </summary>
        public static Guid ExperimentTimeSeconds = new Guid(" cbc6046f-49d7-415c-946e-7bfa2cd99287"); 
        public static Guid ZonePointIndex = new Guid(" 3cee7d50-a70f-4ad5-b772-459202424bd0");
        public static Guid CalcTimeSeconds = new Guid(" 448bc112-3fe6-4ab7-8e86-36dca875114c");

        public DataStreamRecordHdlr(ISuperTartDB tart, DataChannel channel, NativeReadWriter nrw)
        {
            tartWrap = tart;
            channelId = channel;
            reader = nrw;
            lastFileLength = 0;
            zones = new List<ZoneRec>();
        }

        /// <summary>
        /// Process binary records in the file
        /// </summary>
        /// <param name="resultsOnline">Results handler file to accepts new values</param>
        public async Task ZoneCheckerAsync(IResultsFile resultsOnline)
        {
            await checkDataClear();
            resetCounters();

            ((tartWrap as TartWrap)).TartDBX.PullZoneBlocks();
            int zoneTicks = 0;

            FileState = RemoteFileState.Reading;
            stopwatch.Restart();

            try
            {
                while (!allProcessed)
                {
                    // Every 30 passes, roughly three seconds plus processing time, the zone blocks
                    // are pulled again so that new zones reach checkZone.
                    if (zoneTicks >= 30)
                    {
                        ((tartWrap as TartWrap)).TartDBX.PullZoneBlocks();
                        zoneTicks = 0;
                    }
                    // allProcessed reflects records handled in earlier passes; pointChecker still
                    // runs once more in the pass that sets it.
                    allProcessed = checkZone();

                    long pointsProcessed = pointChecker(resultsOnline);

                    await Task.Delay(dataSleep);

                    zoneTicks++;
                }

            }
            catch (Exception exc)
            {
                // Any exception ends polling with Error; Closed replaces it below only if
                // allProcessed had already been set.
                FileState = RemoteFileState.Error;
            }

            if (allProcessed)
            {
                FileState = RemoteFileState.Closed;
            }

            stopwatch.Stop();
        }

        public RemoteFileState FileState { get; private set; }

        private bool checkZone()
        {
            // The zone count and zone table are chosen per channel: channel One uses table 0 and
            // any other channel uses table 1.
            int zoneCount = (int)tartWrap.GetObject(channelId == DataChannel.One ? TocDef.TDB_DYNAM_ZONECNT_I32 : TocDef.TDB_DYNA2_ZONECNT_I32);
            int ident = 0;
            ZoneRec? zoneRec = null;

            for (int i = 0; i < zoneCount; i++)
            {
                zoneRec = tartWrap.GetZone(channelId == DataChannel.One ? 0 : 1, i);
                ident = zoneRec.Ident & 0xF;

                // The cached list grows to zoneCount and overwrites existing slots; it does not
                // shrink when fewer zones are reported.
                if (!(zones.Count > i))
                    zones.Add(zoneRec);
                else
                    zones[i] = zoneRec;

                dumpZone(zoneRec);
            }

            // Only the ident of the last zone read decides whether the stream has ended.
            hasEndZone = ident == (byte)IdentType.EndZone;
            if (hasEndZone)
            {
                // An end zone with EndIx 500 gives finalRecord 499; everything is done once
                // lastProcessedRecord equals it.
                finalRecord = zoneRec != null ? zoneRec.EndIx - 1 : 0;
                return (lastProcessedRecord == finalRecord);
            }
            else
                return false;
        }

        /// <summary>
        /// Handles records from lastProcessedRecord + 1 up to PointCount - 1, capped at
        /// MaxProcessPts, and stops at the first record not yet available. With PointCount 50 and
        /// lastProcessedRecord 9 it handles records 10 through 49. It returns the number handled;
        /// exceptions set Error and are rethrown.
        /// </summary>
        private long pointChecker(IResultsFile results)
        {
            long last = PointCount - 1;
            long todo = last - lastProcessedRecord;

            if (todo > MaxProcessPts)
                todo = MaxProcessPts;

            long start = lastProcessedRecord + 1;
            long count = 0;

            try
            {
                for (long index = 0; index < todo; index++)
                {
                    if (checkRecord(index + start))
                    {
                        if (!processRecord(index + start, results))
                        {
                            break;
                        }
                        else
                        {
                            lastProcessedRecord = index + start;
                            count++;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (Exception exc)
            {
                FileState = RemoteFileState.Error;
                throw;
            }

            return count;
        }

        private long PointCount
        {
            get
            {
                TocDef toc = channelId == DataChannel.One ? TocDef.TDB_DYNAM_PTCNT_I32 : TocDef.TDB_DYNA2_PTCNT_I32;
                return tartWrap.TartDic[toc].GetInt();
            }
        }

        private void resetCounters()
        {
            hasEndZone = false;
            allProcessed = false;
            lastProcessedRecord = -1;
            currentZoneIndex = 0;
            zoneMap.Clear();
            FileState = RemoteFileState.Idle;
        }

        private async Task<bool> checkDataClear()
        {
            await Task.Delay(6000);
            return true;
        }

        /// <summary>
        /// Finds the zone that holds recordIndex, computes the record's byte offset and reads the
        /// record into dataBuffer once the stream is long enough. Returns false when no zone covers
        /// the index or the data is not yet written.
        /// </summary>
        private unsafe bool checkRecord(long recordIndex)
        {
            if (zones.Count < 1)
                return false;

            int zoneIndex = -1;
            ZoneRec? zone = null;

            // The search begins at zone 1, so zone 0 never matches; StartIx and EndIx are both
            // inclusive.
            for (int i = 1; i < zones.Count; i++)
            {
                zone = zones[i];
                if ((zone.StartIx <= recordIndex) && !(zone.EndIx < recordIndex))
                {
                    zoneIndex = i;
                    break;
                }
            }

            if ((zoneIndex == -1) || (zone == null))
                return false;

            if (zone.DataSize >= MAX_DATA_RECORD)
                throw new DataStreamException("Data handler buffer too small");

            long index = recordIndex - zone.StartIx;

            // Records follow the zone header: with OffsetHere 1000, ZoneSize 64, DataSize 40 and
            // StartIx 100, record 103 starts at 1000 + 64 + 3 × 40 = 1184 and ends at 1224.
            long dataOffsetHere = zone.OffsetHere + zone.ZoneSize;
            dataOffsetHere += index * zone.DataSize;

            long dataEnd = dataOffsetHere + zone.DataSize;

            bool bIsGood;

            if (dataEnd <= lastFileLength)
                bIsGood = true;
            else
            {
                lastFileLength = reader.GetFileSize();
                bIsGood = dataEnd <= lastFileLength;
            }

            if (bIsGood)
            {
                int got = reader.ReadContents(dataOffsetHere, dataBuffer);

                fixed (byte* ptr = dataBuffer)
                {
                    TdbDataDef* dataDef = (TdbDataDef*)ptr;
                    IdentType ident = (IdentType)(dataDef->Header.Ident & 0xf);
                    if ((ident == IdentType.Data) || (ident == IdentType.Event))
                        return true;
                    else
                        throw new DataStreamException("Record " + recordIndex.ToString() + " Invalid Ident: " + ident.ToString());
                }
            }

            return false;
        }

        private unsafe bool processRecord(long recordIndex, IResultsFile results)
        {
            fixed (byte* ptr = dataBuffer)
            {
                TdbDataDef* dataDef = (TdbDataDef*)ptr;
                IdentType ident = (IdentType)(dataDef->Header.Ident & 0xf);

                // A ZoneIndex above currentZoneIndex creates a new results zone; any other index
                // must already be in zoneMap, which resetCounters leaves empty.
                IResultsZone resultsZone = dataDef->Data.ZoneIndex > currentZoneIndex ? 
                    AddZone(*dataDef, results) : results[zoneMap[(int)dataDef->Data.ZoneIndex]];

                using (Transaction.On((ITransactionable)resultsZone))
                {
                    ResultsMatrix matrix = resultsZone.Matrix;
                    int point = matrix.PointCount;

                    matrix.AddPoint();

                    // Column order matches the variables AddZone adds: record time, point index,
                    // and seconds on the local stopwatch.
                    matrix.SetValue(0, point, (double)dataDef->Header.Time, FromExperiment.No);
                    matrix.SetValue(1, point, (double)dataDef->Data.PointIndex, FromExperiment.No);
                    matrix.SetValue(2, point, stopwatch.Elapsed.TotalSeconds, FromExperiment.No);
                }
            }

            return true;
        }

        private void dumpZone(ZoneRec zr)
        {
        }

        /// <summary>
        /// The name is built before currentZoneIndex is updated, so it carries the previous record
        /// zone index and the first zone is named RecordHdl-0. Zone indexes only increase until a
        /// reset, so zoneMap.Add never meets a duplicate key; the map stores results.Count - 1, the
        /// last position in the results file.
        /// </summary>
        private IResultsZone AddZone(TdbDataDef dd, IResultsFile results)
        {
            IResultsZone resultsZone = results.AddZone(InstrumentGeneral.ProcedureType.UserDefined, false, false, false, false);
            resultsZone.RampType = (int)InstrumentGeneral.ProcedureType.UserDefined;
            resultsZone.Name = "RecordHdl-" + currentZoneIndex.ToString();
            currentZoneIndex = (int)dd.Data.ZoneIndex;
            zoneMap.Add(currentZoneIndex, results.Count - 1);
            ResultsMatrix matrix = resultsZone.Matrix;
            matrix.AddVariable(ExperimentTimeSeconds);
            matrix.AddVariable(ZonePointIndex);
            matrix.AddVariable(CalcTimeSeconds);
            return resultsZone;
        }
    }
}
