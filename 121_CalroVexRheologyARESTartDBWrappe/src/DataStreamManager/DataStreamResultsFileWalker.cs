/*
 * Walks the local stream file record by record as the copier appends to it, and turns its zones
 * and data points into zones of a ResultsFile. WalkData repeatedly calls readRecord, which waits
 * until the file reaches the current offset and then reads a fixed-size window from that offset.
 * It dispatches on the window's first byte: zone records store their TOC and add a results zone
 * with time and point columns, and data records add one point to the zone they name. Record
 * lengths are counted in 4-byte words, so a record's DataSize times four gives the next offset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;
using System.Security.Permissions;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;



namespace CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager
{
    class DataStreamResultsFileWalker
    {
        private readonly NativeReadWriter Reader;
        /// <summary>
        /// Fixed window read at each record offset: one TdbZoneDef plus room for MaxZoneIds ints of
        /// TOC.
        /// </summary>
        private readonly byte[] zoneBuffer;
        private readonly int zoneBufferSize;
        private const int MaxZoneIds = 100;
        private bool hasEnd = false;
        private readonly ResultsFile Results;
        private readonly DataChannel channelId;

        /// <summary>
        /// Keyed by the zone index from zone records. zoneIndex maps the same key to that zone's
        /// position in Results.
        /// </summary>
        private Dictionary<long, List<TocDef>> zoneDescriptors = new Dictionary<long, List<TocDef>>();
        private readonly Dictionary<long, int> zoneIndex = new Dictionary<long, int>();

        private Guid timeGuid = Guid.Parse("cbc6046f-49d7-415c-946e-7bfa2cd99287");
        private Guid pointGuid = Guid.Parse("3cee7d50-a70f-4ad5-b772-459202424bd0");


        unsafe internal DataStreamResultsFileWalker(NativeReadWriter reader, DataChannel channel, IResultsFile resultsOnline)
        {
            // Null when resultsOnline is not a ResultsFile. The first zone record then throws on
            // Results.Count and the walk ends with Error.
            Results = resultsOnline as ResultsFile;
            Reader = reader;
            channelId = channel;
            zoneBufferSize = sizeof(TdbZoneDef) + (MaxZoneIds * sizeof(int));
            zoneBuffer = new byte[zoneBufferSize];
        }

        public async Task<RemoteFileState> WalkData()
        {
            var state = RemoteFileState.Idle;
            long offset = 0;

            await Task.Delay(2000);


            Stopwatch sw = Stopwatch.StartNew();
            try
            {
                state = RemoteFileState.Reading;
                hasEnd = false;
                // The loop is left through an exception, such as the ApplicationException that
                // ThrowOnCancel raises after cancellation, which turns into Error.
                while (!hasEnd)
                {
                    offset = readRecord(offset).Result;
                }
                state = RemoteFileState.Closed;
            }
            catch (Exception e)
            {
                state = RemoteFileState.Error;
            }
            return state;
        }


        private async Task<long> readRecord(long offset)
        {
            // GetFileSize returns -1 for an empty file, so at offset 0 this still waits until the
            // copier has appended something.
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
                        // Example: DataSize 12 puts the next record 48 bytes further on.
                        lastOffset = offset + (zd->Header.DataSize * 4); // keep in native format
                        handleZone(zd, zoneIndex, zoneDescriptors);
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
                        handleData(zd, zoneIndex, zoneDescriptors);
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
                        handleEvent(zd);
                    }
                }
            }
            // Data and event records start with the same header, so its DataSize moves the walk
            // forward.
            unsafe
            {
                fixed (byte* pBuffer = zoneBuffer)
                {
                    return offset + (((TdbRecordHeader*)pBuffer)->DataSize * 4);
                }
            }
        }




        /// <summary>
        /// Polls the file size every MaxZoneIds milliseconds (100) until it passes offset.
        /// Cancellation surfaces as an exception from ThrowOnCancel.
        /// </summary>
        private async Task waitForFileRead(long offset)
        {
            long fileLength = 0;
            while (true)
            {
                fileLength = Reader.GetFileSize();
                if (offset < fileLength)
                {
                    break;
                }
                Reader.ThrowOnCancel();
                await Task.Delay(MaxZoneIds);
            }
        }


        /// <summary>
        /// The TOC starts HdrSize ints after the record start and holds Count ints, each cast to a
        /// TocDef. Example: HdrSize 8 and Count 10 span bytes 32 to 72, which must lie within
        /// zoneBufferSize or the zone is rejected. A repeated zone index makes Dictionary.Add
        /// throw, ending the walk with Error.
        /// </summary>
        unsafe private bool handleZone(TdbZoneDef* zd, Dictionary<long, int> zondIndexMap, Dictionary<long, List<TocDef>> zoneDesc)
        {
            long zoneSize = (zd->Data.LastRecordIx - zd->Data.FirstRecordIx + 1);
            var hdrSize = zd->Header.HdrSize;
            int* basePtr = (int*)zd;
            int* hdrPtr = basePtr + hdrSize;

            var tocSize = zd->Data.Count;

            if (!isInBuffer((long)hdrSize * sizeof(int), (long)tocSize * sizeof(int)))
                throw new ApplicationException("Invalid zone header size " + hdrSize.ToString() + " count " + tocSize.ToString());

            List<TocDef> toc = new List<TocDef>();
            for (int jter = 0; jter < tocSize; jter++)
            {
                TocDef val = (TocDef)hdrPtr[jter];
                toc.Add(val);
            }

            zoneDesc.Add(zd->Data.ZoneIndex, toc);
            // Records Results.Count, taken before AddZone, as the zone's position; handleData
            // later indexes Results with it.
            zondIndexMap.Add(zd->Data.ZoneIndex, Results.Count);
            var resultsZone = (IResultsZoneMain)Results.AddZone(ProcedureType.Undefined, false, false, false, false);
            resultsZone.RampType = (int)ProcedureType.Undefined;
            resultsZone.Name = "DualStream-" + channelId.ToString() + " - " + Results.Count.ToString();
            var resultsMatrix = resultsZone.Matrix;
            // Variable order fixes the columns handleData writes: time is column 0 and point index
            // is column 1.
            resultsMatrix.AddVariable(timeGuid);
            resultsMatrix.AddVariable(pointGuid);
            return true;
        }


        /// <summary>
        /// A data record whose zone index has not appeared in an earlier zone record throws
        /// KeyNotFoundException from these lookups. Each record appends one row holding its header
        /// time and point index.
        /// </summary>
        unsafe private bool handleData(TdbDataDef* dd, Dictionary<long, int> zondIndexMap, Dictionary<long, List<TocDef>> zoneDesc)
        {
            var toc = zoneDesc[dd->Data.ZoneIndex];
            var resultsMatrix = ((IResultsZoneMain)Results[zondIndexMap[dd->Data.ZoneIndex]]).Matrix;
            var rowIndex=			resultsMatrix.PointCount;

            resultsMatrix.AddPoint();
            resultsMatrix.SetValue(0, rowIndex, dd->Header.Time);
            resultsMatrix.SetValue(1, rowIndex, dd->Data.PointIndex);

            float* fPtr = (float*)((int*)dd + dd->Header.HdrSize);
            foreach (var val in toc)
            {
                fPtr++;
            }
            return true;
        }

        /// <summary>
        /// Guards reads against the window size; negative offsets or counts also fail.
        /// </summary>
        private bool isInBuffer(long byteOffset, long byteCount)
        {
            return byteOffset >= 0 && byteCount >= 0 && byteOffset + byteCount <= zoneBufferSize;
        }

        unsafe private bool handleEvent(TdbEventDef* dd)
        {
           
            return true;
        }


    }
}
