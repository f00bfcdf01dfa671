/*
 * Walks the local stream file the same way as the results walker, but writes it out as
 * comma-separated text. readRecord reads a fixed window at each record offset and dispatches on
 * its first byte. A zone record writes a header line of column names and caches, for each TOC
 * entry, its cast type and byte length from the Tart instance. A data record writes one line with
 * point index, time and each TOC value decoded by that cast, and an event record writes a marker
 * line. The Tart instance is the static one that DualStreamManager's constructor stores, so that
 * constructor must run first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;

using System.Text;

namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{



    class DataStreamTextFileWalker
    {
        private readonly NativeReadWriter Reader;
        private readonly byte[] zoneBuffer;
        private readonly int zoneBufferSize;
        private const int MaxZoneIds = 100;
        private bool hasEnd = false;
        /// <summary>
        /// Separator written after every field. handleData trims the final one, while the header
        /// line keeps it.
        /// </summary>
        private const string delim = ", ";

        private Dictionary<long, List<TocDef>> zoneDescriptors = new Dictionary<long, List<TocDef>>();
        private readonly Dictionary<long, int> zoneIndex = new Dictionary<long, int>();

        /// <summary>
        /// Cache from TOC entry to its cast and total byte length. It is rebuilt on each zone
        /// record and filled in lazily by handleData.
        /// </summary>
        Dictionary<TocDef, Tuple<TartCast, int>> zoneElement = new Dictionary<TocDef, Tuple<TartCast, int>>();


        unsafe internal DataStreamTextFileWalker(NativeReadWriter reader)
        {
            Reader = reader;
            zoneBufferSize = sizeof(TdbZoneDef) + (MaxZoneIds * sizeof(int));
            zoneBuffer = new byte[zoneBufferSize];
        }

        /// <summary>
        /// Overwrites filename. The loop is left through an exception, such as cancellation from
        /// ThrowOnCancel, which returns Error; the using block still disposes the writer, flushing
        /// the lines already written.
        /// </summary>
        public async Task<RemoteFileState> WalkData(string filename)
        {
            var state = RemoteFileState.Idle;
            long offset = 0;
            var readCnt = 0;

            Stopwatch sw = Stopwatch.StartNew();

            await Task.Delay(2000);

            try
            {
                using (StreamWriter writer = new StreamWriter(filename, false))
                {
                    state = RemoteFileState.Reading;
                    hasEnd = false;
                    while (!hasEnd)
                    {
                        offset = readRecord(offset, writer).Result;
                        readCnt++;
                    }
                    var elapsedSec = sw.Elapsed.TotalSeconds;
                    // Records per second, truncated: 5,000 records in 2.5 s give 2000.
                    var rps = (int)(readCnt / elapsedSec);

                    var msg = "EXIT WalkData( " + filename + ") elapsed: " + elapsedSec.ToString("F4") + " rps: " + rps.ToString("N0");
                    writer.WriteLine(msg);

                    state = RemoteFileState.Closed;

                }
            }
            catch (DataStreamException de)
            {
                state = RemoteFileState.Error;
            }
            catch (Exception e)
            {
                if (e.InnerException != null)
                {

                }
                state = RemoteFileState.Error;
            }
            return state;

        }


        private async Task<long> readRecord(long offset, StreamWriter sw)
        {

            // GetFileSize gives -1 for an empty file, so offset 0 also waits here.
            if (offset >= Reader.GetFileSize()) await waitForFileRead(offset);
            if (Reader.Sentinel.State != SentinelState.Run) await Task.Delay(2000);
            // FileSize is ensured of at least one header block
            Reader.ThrowOnCancel();
            IdentType type;
            // Each record is read from its own offset, so the buffer starts at the record.
            Reader.ReadContents(offset, zoneBuffer);
            type = (IdentType)zoneBuffer[0];
            if (type == IdentType.Zone)
            {
                long lastOffset = offset;
                unsafe
                {
                    fixed (byte* pBuffer = zoneBuffer)
                    {
                        TdbZoneDef* zd = (TdbZoneDef*)pBuffer;
                        lastOffset = offset + (zd->Header.DataSize * 4); // keep in native format
                        handleZone(sw, zd, zoneIndex, zoneDescriptors);
                    }
                    return lastOffset;
                }
            }
            // else we have either a data or event block to handle based on earlier zoning, connection and setup
            else if (type == IdentType.Data)
            {
                unsafe
                {
                    fixed (byte* pBuffer = zoneBuffer)
                    {
                        TdbDataDef* zd = (TdbDataDef*)pBuffer;
                        handleData(sw, zd, zoneIndex, zoneDescriptors);
                        // DataSize counts 4-byte words: DataSize 10 moves the offset 40 bytes.
                        offset = offset + (zd->Header.DataSize * 4);
                    }

                }
            }
            else
            {

                unsafe
                {
                    fixed (byte* pBuffer = zoneBuffer)
                    {
                        TdbEventDef* zd = (TdbEventDef*)pBuffer;
                        handleEvent(sw, zd);
                        offset = offset + (zd->Header.DataSize * 4);
                    }
                }
            }
            // Data and event records have moved the offset past themselves above.
            return offset;
        }




        /// <summary>
        /// Polls every 200 ms until the file extends past offset. A requested cancellation ends the
        /// wait by throwing from ThrowOnCancel.
        /// </summary>
        private async Task waitForFileRead(long offset)
        {

            while (true)
            {
                var fileLength = Reader.GetFileSize();
                if (offset < fileLength)
                {
                    break;
                }
                Reader.ThrowOnCancel();
                await Task.Delay(200);
            }
        }


        /// <summary>
        /// Writes the header line: Point, the TIME_DATA name, then one name per TOC entry, matching
        /// the field order of data lines. The TOC bounds check works as in the results walker, and
        /// a repeated zone index makes Dictionary.Add throw.
        /// </summary>
        unsafe private bool handleZone(StreamWriter sw, TdbZoneDef* zd, Dictionary<long, int> zondIndexMap, Dictionary<long, List<TocDef>> zoneDesc)
        {
            long zoneSize = (zd->Data.LastRecordIx - zd->Data.FirstRecordIx + 1);
            var hdrSize = zd->Header.HdrSize;
            int* basePtr = (int*)zd;
            int* hdrPtr = basePtr + hdrSize;

            var tocSize = zd->Data.Count;

            if (!isInBuffer((long)hdrSize * sizeof(int), (long)tocSize * sizeof(int)))
                throw new ApplicationException("Invalid zone header size " + hdrSize.ToString() + " count " + tocSize.ToString());

            sw.Write("Point, " + TartWrap.GetTocDefName((int)TocDef.TIME_DATA) + delim);

            List<TocDef> toc = new List<TocDef>();
            for (int jter = 0; jter < tocSize; jter++)
            {
                TocDef val = (TocDef)hdrPtr[jter];
                sw.Write(TartWrap.GetTocDefName((int)val) + delim);
                toc.Add(val);
            }

            sw.WriteLine("");
            zoneDesc.Add(zd->Data.ZoneIndex, toc);

            // Clearing drops entries from earlier zones. Each distinct entry is then stored once,
            // with its length as size times quantity; for example, size 4 and quantity 3 give 12
            // bytes.
            zoneElement.Clear();
            var tInst = DualStreamManager.TartInstance;


            foreach (var z in toc)
            {
                if (!zoneElement.ContainsKey(z))
                {
                    var type = tInst.GetObjType(z);
                    var len = tInst.GetObjSize(z);
                    var qty = tInst.GetObjQty(z);

                    var tup = new Tuple<TartCast, int>(type, (len * qty));
                    zoneElement.Add(z, tup);
                }
            }


            return true;
        }

        /// <summary>
        /// Values start HdrSize ints into the record and are read back to back, each advancing
        /// bytePos and bPtr by its cached length. FLOAT widens to double in E8 form, INT32 prints
        /// in decimal, and UINT32 prints in hex with a 0x prefix. INT8 prints "-" but still
        /// advances, and any other cast throws.
        /// </summary>
        unsafe private bool handleData(StreamWriter sw, TdbDataDef* dd, Dictionary<long, int> zondIndexMap, Dictionary<long, List<TocDef>> zoneDesc)
        {
            var tInst = DualStreamManager.TartInstance;
            var toc = zoneDesc[dd->Data.ZoneIndex];
            
            // Point index comes first and time second, printed with five decimals, matching the
            // header's Point and TIME_DATA columns.
            sw.Write(dd->Data.PointIndex.ToString() + delim + dd->Header.Time.ToString("F5") + delim);
            float* fPtr = (float*)((int*)dd + dd->Header.HdrSize);

            byte *bPtr = (byte *) fPtr;
            long bytePos = (long)dd->Header.HdrSize * sizeof(int);

            StringBuilder sb = new StringBuilder();
            foreach (var val in toc)
            {
                // zoneElement only holds entries of the last zone read, so entries of an earlier
                // zone are looked up from the Tart instance.
                Tuple<TartCast, int> z;
                if (!zoneElement.TryGetValue(val, out z))
                {
                    z = new Tuple<TartCast, int>(tInst.GetObjType(val), tInst.GetObjSize(val) * tInst.GetObjQty(val));
                    zoneElement.Add(val, z);
                }
                var type = z.Item1;
                var len = z.Item2;

                string strVal = "-";

                // Checks only that four bytes remain in the window at bytePos before a 4-byte
                // read. INT8 reads nothing, so it is not checked.
                if (type != TartCast.INT8 && !isInBuffer(bytePos, sizeof(int)))
                    throw new ApplicationException("Data record exceeds block size " + val.ToString());
             
                switch(type)
                {
                    case TartCast.FLOAT:
                        double dVal = *(float*)bPtr;
                        strVal = dVal.ToString("E8");
                        break;

                    case TartCast.INT32:
                        int iVal = *(int*)bPtr;
                        strVal = iVal.ToString( );
                        break;

                    case TartCast.UINT32:
                        uint uVal = *(uint*)bPtr;
                        strVal = "0x" + uVal.ToString("X");
                        break;

                    case TartCast.INT8:
                        break;

                    default: throw new ApplicationException("Invalid TartCast ID" + val.ToString());
                        
                }
                bPtr += len;
                bytePos += len;
                sb.Append(strVal + delim);
            }
            // Drops the trailing delimiter. With an empty TOC the builder is empty and Remove
            // throws, ending the walk with Error.
            sw.WriteLine(sb.ToString().Remove(sb.Length - 2));

            return true;
        }

        private bool isInBuffer(long byteOffset, long byteCount)
        {
            return byteOffset >= 0 && byteCount >= 0 && byteOffset + byteCount <= zoneBufferSize;
        }

        /// <summary>
        /// Writes one marker line per event with its EventIndex; events add no columns.
        /// </summary>
        unsafe private bool handleEvent(StreamWriter sw, TdbEventDef* dd)
        {
            var result = "EVENT " + "EventIndex: " + dd->Data.EventIndex.ToString();
            sw.WriteLine(result);
            return true;
        }


    }
}
