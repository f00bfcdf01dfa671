/*
 * Downloads each instrument data stream over SFTP as a local file and rebuilds it as results
 * zones. OnBulkTransfer builds an instance, and its constructor starts an async pass over channel
 * A and then channel B. For each channel, downloadDataStream copies the remote file, processFile
 * reads the whole file into memory, and walkData steps through its records. Zone records become
 * zones in a scratch results file through handleZone, and data records become points in those
 * zones through handleData. mergeData then appends the scratch zones to the online results and
 * empties the scratch file, so the same scratch file can be reused for the next channel.
 */
using Renci.SshNet;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;
using DataStreamManager = CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;
using RampType = CalroVex.ISLCode.RampType;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    /// <summary>
    /// Both channels write into the one scratch Results file in turn, and the Channel property tags
    /// the zones that channel creates.
    /// </summary>
    internal class DualStreamResultsFile
    {
        private const bool verbose = false;
        private readonly ISuperTartDB tart;
        private readonly ITartInstrNotify tartNotify;

        /// <summary>
        /// The constructor only starts the async download, so SetResults and the return of true
        /// happen without waiting for either channel to be processed.
        /// </summary>
        public static bool OnBulkTransfer(ITartInstrument tartInstr)
        {
            var stopwatch = Stopwatch.StartNew();


            IResultsFile results = tartInstr.ResultsFactory.Results;
            ISuperTartDB tart = tartInstr.SuperTart;

            // Creating the instance is enough to start the transfer, because the constructor calls
            // handleStream.
            var dataPump = new DualStreamResultsFile(tart, results);

            tartInstr.SetResults(tartInstr.ResultsFactory.Results);

            return true;
        }

        /// <summary>
        /// Scratch target for one channel's zones. mergeData empties it after moving the zones to
        /// ResultsOnline.
        /// </summary>
        private ResultsFileAresG3 Results { get; set; }
        private IResultsFile ResultsOnline { get; set; }
        /// <summary>
        /// Read by handleZone to name new zones, so it must be set before a channel's file is
        /// walked.
        /// </summary>
        private DataStreamManager.DataChannel Channel { get; set; }

        private DualStreamResultsFile(ISuperTartDB tart, IResultsFile resultsOnline)
        {
            this.tart = tart;
            tartNotify = ((CalroVex.Utils.MainApp.App as IHasInstrument).Instrument as ITartInstrNotify);
            ResultsOnline = resultsOnline;
            Results = new ResultsFileAresG3();
            // handleStream is async void, so it returns here at its first await and the downloads
            // continue on the thread pool.
            handleStream();
        }
        
        /// <summary>
        /// Single-channel version of the pass. It downloads one channel, processes the file if it
        /// exists, and always deletes the local copy after processing.
        /// </summary>
        private async void handleStream(DataStreamManager.DataChannel channel)
        {
            Channel = channel;
            await Task.Run(() =>
            {
                var stopwatch = Stopwatch.StartNew();

                string localFileName = downloadDataStream(Channel);

                if (File.Exists(localFileName))
                {
                    try
                    {
                        processFile(channel, localFileName);
                    }
                    catch (Exception ex)
                    {
                        // ISL Code sets traps data thread so we can't launch a dialog
                    }
                    finally
                    {
                        // Delete the local file in the hopes that we can do this:
                        File.Delete(localFileName);
                    }
                }
            });
        }

        /// <summary>
        /// Channel B's download starts only after channel A's Task.Run completes, because each one
        /// is awaited in turn. That order matters, since both share the same Results and Channel.
        /// </summary>
        private async void handleStream()
        {
            // Set before the task so that zone names created while walking this file read as
            // channel A.
            Channel = DataStreamManager.DataChannel.A;
            await Task.Run(() =>
            {
                var stopwatch = Stopwatch.StartNew();

                string localFileName;
                try
                {
                    // If the download throws, channel A is abandoned silently and the method moves
                    // on to channel B.
                    localFileName = downloadDataStream(DataStreamManager.DataChannel.A);
                }
                catch (Exception ex)
                {
                    // ISL Code sets traps data thread so we can't launch a dialog
                    return;
                }

                if (File.Exists(localFileName))
                {
                    try
                    {
                        processFile(DataStreamManager.DataChannel.A, localFileName);
                    }
                    catch (Exception ex)
                    {
                        // ISL Code sets traps data thread so we can't launch a dialog
                    }
                    finally
                    {
                        // Delete the local file in the hopes that we can do this:
                        File.Delete(localFileName);
                    }
                }
            });

            // Switches the zone-name tag only after channel A has been merged and Results emptied.
            Channel = DataStreamManager.DataChannel.B;
            await Task.Run(() =>
            {
                var stopwatch = Stopwatch.StartNew();

                string localFileName;
                try
                {
                    // A failed channel B download ends the pass with no message.
                    localFileName = downloadDataStream(DataStreamManager.DataChannel.B);
                }
                catch (Exception ex)
                {
                    // ISL Code sets traps data thread so we can't launch a dialog
                    return;
                }

                if (File.Exists(localFileName))
                {
                    try
                    {
                        processFile(DataStreamManager.DataChannel.B, localFileName);
                    }
                    catch (Exception ex)
                    {
                        // ISL Code sets traps data thread so we can't launch a dialog
                    }
                    finally
                    {
                        // Delete the local file in the hopes that we can do this:
                        File.Delete(localFileName);
                    }
                }
            });
        }

        private string downloadDataStream(DataStreamManager.DataChannel channel)
        {
            // The local target is a new temporary file, and the remote path is chosen by channel.
            string localFileName = DataPumpHelpers.BuildTempFileName();
            string remoteFile = DataPumpHelpers.RemoteDataFile(channel);

            // Let's get the size of the file we are about to download
            string serverIpAddress = tart.ServerString;
            // A new SFTP connection is opened for every download and closed in the finally block
            // below, even if the copy fails.
            SFTPConnector sftp = new SFTPConnector(serverIpAddress, DataPumpHelpers.SshPort, DataPumpHelpers.SshUserName, DataPumpHelpers.SshPassword);
            sftp.Client.Connect();
            string outStrX1;
            Stopwatch downloadingStreamDataStopwatch;
            try
            {
                // The remote size is only logged, formatted with thousands separators.
                long remoteFileSize_long = sftp.Client.GetAttributes(remoteFile).Size;
                outStrX1 = "Download stream " + channel.ToString() + " size: " + (remoteFileSize_long.ToString("N0")) + " to " + localFileName;
                tartNotify.Notify(NotificationLevel.Normal, TartInstrError.DataDebugMsg, outStrX1);

                downloadingStreamDataStopwatch = Stopwatch.StartNew();

                // The copy is timed from just before this call to the log line after the
                // connection closes.
                sftp.CopyFile2(remoteFile, localFileName);


                // How much was actually transferred/downloaded?
                FileInfo fileInfo = new FileInfo(localFileName);
            }
            finally
            {
                // clean up
                sftp.CloseConnector();
            }

            // log the outcome
            outStrX1 = "Download completed in " + (0.001 * downloadingStreamDataStopwatch.ElapsedMilliseconds).ToString("N0") + "[s]";
            // Elapsed milliseconds are turned into whole seconds for the log; for example, 12400
            // ms gives 12.4, printed as "12".
            tartNotify.Notify(NotificationLevel.Normal, TartInstrError.DataDebugMsg, outStrX1);

            return localFileName;
        }

        private bool processFile(DataStreamManager.DataChannel channel, string fileName)
        {
            // Get the point count of the channel from the tart dictionary
            long bytesToProcess = (tart.TartDic[channel == DataStreamManager.DataChannel.A ? CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef.Numpoints_UDC : CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef.Numpoints_SDC] as TartValue).GetLong();

            byte[] wholeFile;
            // Parsing always starts at the first byte of the downloaded file.
            long dataBeginsOffset = 0;

            Stopwatch stopwatch = Stopwatch.StartNew();

            try
            {
                // The whole stream is held in memory, because walkData works on a single pinned
                // byte array.
                wholeFile = File.ReadAllBytes(fileName);  // Read the target file into a buffer

                // Rebuild the file in memory, first the ZoneProto
                using (Transaction trans = Transaction.On(this.Results))
                {
                    // Zones and points are built inside a transaction on the scratch Results.
                    walkData(wholeFile, dataBeginsOffset);
                    // Runs only if the walk completed without throwing, so a bad stream adds
                    // nothing to ResultsOnline.
                    mergeData();
                }
            }
            catch (Exception ex)
            {
              // Any parse or merge failure is logged as a DataProcessingException naming the
              // channel, and the method still returns true.
              string logMsg = "DualStreamResultsFile processFile(" + channel.ToString() + ")";
              tartNotify.Notify(NotificationLevel.Error, TartInstrError.DataProcessingException, logMsg);
            }

            return true;

        }

        private bool mergeData()
        {
            // Opens transactions on both files, because zones are inserted into one and removed
            // from the other.
            using (Transaction resToOnTrans = Transaction.On(this.ResultsOnline))
            using (Transaction resSecTrans = Transaction.On(this.Results))
            {
                foreach (ResultsZone zone in this.Results) // Walk over all zones in the secondary result
                {
                    // Each scratch zone is appended at the current end of the online results, so
                    // zones keep their stream order after any zones already there.
                    ResultsOnline.InsertZone(ResultsOnline.Count, zone, FromExperiment.True);
                }

                // Emptying the scratch file lets the next channel's zone numbering start again at
                // zero.
                Results.RemoveAllZones();
            }

            return true;
        }

        /// <summary>
        /// Steps through the stream record by record from startingOffset until an end-of-data
        /// record. Every record begins with a header whose DataSize counts 32-bit words, including
        /// the header. It returns the offset just past the end-of-data record, and any malformed
        /// record throws DataStreamException after a notification.
        /// </summary>
        private unsafe long walkData(byte[] data, long startingOffset)
        {
            unsafe
            {
                int count = 0;
                bool bEndOfStream = false;

                // zoneDesc maps a stream zone index to its list of variable ids. zondIndexMap maps
                // the same index to that zone's position in Results.
                Dictionary<long, List<TocDef>> zoneDesc = new Dictionary<long, List<TocDef>>();
                Dictionary<long, int> zondIndexMap = new Dictionary<long, int>();

                do
                {
                    // The array is pinned anew on each pass, and every pointer below is valid only
                    // inside this block.
                    fixed (byte* pFixed = data)
                    {

                        // Point to the 32 bit aligned start.
                        byte* p = pFixed + startingOffset;

                        var pHeader = (TdbZoneDef*)p;
                        // Checks that a whole header fits before any header field is read. For a
                        // 100-byte array and a 16-byte header, the offset must be between 0 and
                        // 84.
                        if (startingOffset < 0 || startingOffset > data.Length - SizeOfPointee(&pHeader->Header))
                        {
                            tartNotify.Notify(NotificationLevel.Normal, TartInstrError.DataObjectException, $"Record header exceeds stream Record: {count} Offset: {startingOffset.ToString("N0")}");
                            throw new DataStreamException();
                        }

                        // Converts the size from words to bytes; for example, DataSize 10 means a
                        // 40-byte record.
                        long recordBytes = (long)pHeader->Header.DataSize * sizeof(int);
                        // The record type is held in the low four bits of Ident.
                        IdentType blockType = (IdentType)(pHeader->Header.Ident & 0x0f);
                        // The end-of-data record is exempt from the size check. Every other record
                        // must be non-empty and lie wholly inside the remaining bytes.
                        if (blockType != IdentType.EodType && (recordBytes <= 0 || recordBytes > data.Length - startingOffset))
                        {
                            tartNotify.Notify(NotificationLevel.Normal, TartInstrError.DataObjectException, $"Invalid record size Size: {pHeader->Header.DataSize} Record: {count} Offset: {startingOffset.ToString("N0")}");
                            throw new DataStreamException();
                        }
                        switch (blockType)
                        {
                            // String-replacement and checkpoint records are stepped over using
                            // their size alone.
                            case IdentType.StrreplType:     // Ignore
                                break;
                            case IdentType.EodType:
                                bEndOfStream = true;
                                break;
                            case IdentType.ZoneType:
                                // A zone record must hold the zone definition, plus one word for
                                // each of its Count variable ids after HdrSize header words.
                                if (recordBytes < sizeof(TdbZoneDef)
                                    || (long)pHeader->Header.HdrSize < 0
                                    || (long)pHeader->Data.Count < 0
                                    || ((long)pHeader->Header.HdrSize + (long)pHeader->Data.Count) * sizeof(int) > recordBytes)
                                {
                                    tartNotify.Notify(NotificationLevel.Normal, TartInstrError.DataObjectException, $"Invalid zone record Size: {pHeader->Header.DataSize} Record: {count} Offset: {startingOffset.ToString("N0")}");
                                    throw new DataStreamException();
                                }
                                // A zone whose variables cannot all be stored makes the whole
                                // stream fail.
                                if (!handleZone(pHeader, zondIndexMap, zoneDesc))
                                {
                                    tartNotify.Notify(NotificationLevel.Normal, TartInstrError.DataObjectException, $"handleZone failed Size: {pHeader->Header.DataSize} Record: {count} Offset: {startingOffset.ToString("N0")}");
                                    throw new DataStreamException();
                                }
                                break;
                            case IdentType.DataType:
                                var pData = (TdbDataDef*)p;
                                // The payload length is checked against the zone's variable count
                                // only when that zone is already known. A data record for an
                                // unseen zone then fails at the dictionary lookup in handleData.
                                if (recordBytes < sizeof(TdbDataDef)
                                    || (long)pData->Header.HdrSize < 0
                                    || (zoneDesc.TryGetValue(pData->Data.ZoneIndex, out var dataZoneDef)
                                        && ((long)pData->Header.HdrSize + dataZoneDef.Count) * sizeof(int) > recordBytes))
                                {
                                    tartNotify.Notify(NotificationLevel.Normal, TartInstrError.DataObjectException, $"Invalid data record Size: {pHeader->Header.DataSize} Record: {count} Offset: {startingOffset.ToString("N0")}");
                                    throw new DataStreamException();
                                }
                                handleData(pData, zondIndexMap, zoneDesc);
                                break;
                            case IdentType.CheckpointType:
                                break;
                            default:
                                tartNotify.Notify(NotificationLevel.Normal, TartInstrError.DataObjectException, $"Unhandled IdentType: {blockType} Size: {pHeader->Header.DataSize} Record: {count} Offset: {startingOffset.ToString("N0")}");
                                throw new DataStreamException();
                        }

                        // Moves to the next record by the declared size in words, including after
                        // the end-of-data record, so the returned offset lies past it.
                        startingOffset += pHeader->Header.DataSize * sizeof(int);
                        count++;
                    }
                } while (bEndOfStream == false);

                return startingOffset;
            }
        }

        /// <summary>
        /// Lets sizeof be applied to the type of a field reached through a pointer, such as the
        /// record header.
        /// </summary>
        private static unsafe int SizeOfPointee<T>(T* pointer) where T : unmanaged
        {
            return sizeof(T);
        }

        /// <summary>
        /// Registers a zone the first time its index appears. It records the variable ids that
        /// follow the header and adds a ramp zone to Results with matching matrix columns. It
        /// returns false if a stored variable has a type that cannot be converted.
        /// </summary>
        private unsafe bool handleZone(
            TdbZoneDef* zd,
            Dictionary<long, int> zondIndexMap,
            Dictionary<long, List<TocDef>> zoneDesc)
        {
            long pointCount = zd->Data.LastRecordIx - zd->Data.FirstRecordIx + 1;
            // if the zone already exists then don't parse it, just move along to the next set of raw data in the file
            if (zoneDesc.ContainsKey(zd->Data.ZoneIndex))
            {
                // A repeated zone record keeps its first definition and creates no second zone.
                return true;
            }

            // offset into the data, past the zone definition, to the description of the data
            int* indexPtr = (int*)zd + zd->Header.HdrSize;
            // The variable ids start right after HdrSize header words, one id per 32-bit word.
            int iCount = zd->Data.Count;

            // Create a new description
            List<TocDef> zoneDef = new List<TocDef>();
            for (int i = 0; i < iCount; i++)
            {
                TocDef toc = (TocDef)indexPtr[i];
                zoneDef.Add(toc);
            }

            zoneDesc.Add(zd->Data.ZoneIndex, zoneDef);
            // The zone's position is taken from Results.Count before AddZone, so it equals the
            // index of the zone about to be added; with two zones present, the new one maps to 2.
            zondIndexMap.Add(zd->Data.ZoneIndex, Results.Count);
            var zoneIndex = Results.Count;

            var newZone = Results.AddZone(ProcedureType.Ramp, false, false, false, false);
            newZone.RampType = (ushort)RampType.UserDefinedRamp;
            // For example, the first zone of channel B is named "BulkTransfer-B-0".
            newZone.Name = "BulkTransfer-"+this.Channel.ToString()+"-" + zoneIndex;


            var matrix = newZone.Matrix;
            Guid varGuid;
            // Columns 0 and 1 are always Time and ZonePointIndex, which handleData fills from the
            // record header.
            varGuid = AresG3Variables.GetVariable(AresG3VariableIndex.Time);
            matrix.AddVariable(varGuid);
            varGuid = RheologyVariableConstants.ZonePointIndex;
            matrix.AddVariable(varGuid);

            for (int i = 0; i < iCount; i++)
            {
                int index = indexPtr[i];

                // Ids that are not ARES variables, and the DataPoint_Zahl id, get no column.
                // handleData must skip exactly the same ids to keep its columns aligned.
                if (AresG3Variables.IsAresVariable(index) == false)
                    continue;

                if (index == (int)TocDef.DataPoint_Zahl)  // Test Tubes are not converted. Leave the index out of the results
                    continue;

                // Only these four types get a column; any other type makes the zone, and so the
                // walk, fail.
                var tartCast = tart.GetObjType((TocDef)index);
                switch (tartCast)
                {
                    case TartCast.Real:
                    case TartCast.INT32:
                    case TartCast.UINT16:
                    case TartCast.UINT8:

                        varGuid = AresG3Variables.GetVariable((CalroVex.CommonComponents.InstrumentAresG3.AresG3VariableIndex)index);
                        matrix.AddVariable(varGuid);
                        break;
                    default:
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Appends one point to the zone's matrix. It writes the header time and point index, then
        /// one value for each of the zone's variable slots, in the order handleZone listed them.
        /// </summary>
        private unsafe bool handleData(
            TdbDataDef* dd,
            Dictionary<long, int> zondIndexMap,
            Dictionary<long, List<TocDef>> zoneDesc)
        {
            List<TocDef> zoneDef = zoneDesc[dd->Data.ZoneIndex];

            // zondIndexMap turns the stream zone index into the position of the matching zone in
            // Results.
            var matrix = Results[zondIndexMap[dd->Data.ZoneIndex]].Matrix;

            // The new point's row is the point count before AddPoint.
            int pointRow = matrix.PointCount;
            matrix.AddPoint();

            matrix.SetValue(0, pointRow, dd->Header.Time, FromExperiment.True);
            matrix.SetValue(1, pointRow, dd->Data.PointIndex, FromExperiment.True);

            // Values begin after HdrSize header words, and each value takes one 32-bit slot
            // whatever its type.
            float* index = (float*)((int*)dd + dd->Header.HdrSize);
            // Starts at 1 so the first ++varCol writes column 2, just after Time and
            // ZonePointIndex. For ids [x, DataPoint_Zahl, y], x goes to column 2 and y to column
            // 3.
            int varCol = 1;
            foreach (var id in zoneDef)
            {
                // Variables that handleZone left out have no column; skip their slot.
                if (AresG3Variables.IsAresVariable((int)id) == false || id == TocDef.DataPoint_Zahl)
                {
                    // A skipped id still uses a slot in the record, so the pointer moves past it
                    // without using a column.
                    index++;
                    continue;
                }

                var tartCast = tart.GetObjType(id);
                if (tartCast == TartCast.Real) 
                {
                    // Real values are read as floats and rescaled through AresScaling, with the
                    // AresG2 instrument type.
                    double scaledValue = AresScaling.TweakScaling(id, *index, InstrumentType.AresG2);
                    matrix.SetValue(++varCol, pointRow, scaledValue, FromExperiment.True);
                }
                else if (tartCast == TartCast.INT32 || tartCast == TartCast.UINT16)
                {

                    // INT32 and UINT16 values are both read as a full 32-bit signed integer from
                    // the slot.
                    int val = (*(Int32*)index);
                    matrix.SetValue(++varCol, pointRow, val, FromExperiment.True);
                }
                else if (tartCast == TartCast.UINT8)  
                {
                    // UINT8 values read only the first byte of the slot and are stored widened to
                    // short.
                    byte val = (*(byte*)index);
                    matrix.SetValue(++varCol, pointRow, (short)val, FromExperiment.True);
                }
                else
                    throw new ApplicationException("Invalid TartCast ID" + id.ToString());

                // Moves to the next 4-byte slot, since the pointer is a float pointer.
                index++;
            }
            return true;
        }
    }
}
