/*
 * Reads one channel's instrument data stream in chunks and writes it into a results file. Zone
 * records create results zones whose columns and payload layout follow the zone's TocDef list.
 * Data records then add points, first-point scalars, creep-recovery scalars, images and waveforms,
 * and event records add instrument events that may trigger analysis. ProcessRecords calls
 * StreamRecords until the stream ends, and ProcessRecord handles each record by its type.
 * StreamRecords groups runs of data and event records into one results-file transaction and tunes
 * its per-chunk time budget. Per-thread state lives in a static dictionary keyed by managed thread
 * id and guarded by one lock, while a CreepState carries recovery tracking from point to point
 * within a zone.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.DataPump;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;
using CalroVex.Utils;
using static CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal static partial class DataStreamRecordProcessor
    {
        /// <summary>
        /// Guards _transactionInfo and every entry in it. A C# lock is reentrant on the same
        /// thread, so StartTransaction and EndTransaction can take it again while their caller
        /// already holds it.
        /// </summary>
        private static readonly object _transactionDataLock = new();

        public static class Strings
        {
            public const string Info = "Info";
            public const string Debug = "Debug";
            public const string Performance = "Performance";
            public const string TransactionInfo = "Transaction Info";
            public const string RecordInfo = "Record Info";
            public const string Warning = "Warning";
            public const string Error = "Error";
        }


        private enum DataHandlerLogLevel
        {
            Info,
            Debug,
            Performance,
            TransactionInfo,
            RecordInfo,
            Warning,
            Error
        }

        /// <summary>
        /// Per-thread state for one ProcessRecords run: the open results-file transaction, the
        /// chunk throughput figures that drive the time-slice walk, and the image-capture
        /// bookkeeping read by AddDataObjects. StreamRecords creates an entry for each thread, the
        /// code changes entries only under _transactionDataLock, and ProcessRecords removes the
        /// entry when it exits.
        /// </summary>
        private class DataAndEventRecordProcessingInfo
        {
            public Transaction? Transaction { get; set; }
            /// <summary>
            /// True from StartTransaction until EndTransaction. Both methods test it, so a repeated
            /// start or end call does nothing.
            /// </summary>
            public bool TransactionInProgress { get; set; }

            /// <summary>
            /// Grows only while IsInTimeSliceWalkMode is set, yet AvgNumRecordsProcessed divides it
            /// by every chunk counted.
            /// </summary>
            public int TotalProcessed { get; set; }

            public double TotalElapsedSeconds { get; set; }

            public double RecordsPerSecond { get; set; }

            public double AvgRecordsPerSecond { get; set; }

            public double TotalRecordsPerSecond { get; set; }

            public double MaxRecordsPerSecond { get; set; }

            public int AvgNumRecordsProcessed { get; set; }

            /// <summary>
            /// Elapsed-time limit after which StreamRecords closes a chunk. It starts at
            /// MAX_TIME_SLICE_MS and is stepped down while walk mode lasts.
            /// </summary>
            public int MaxWaitMsPerChunk { get; set; }

            public long NumChunksProcessed { get; set; }

            public bool IsInTimeSliceWalkMode { get; set; }

            /// <summary>
            /// The budget that was in force when the highest RecordsPerSecond so far was measured;
            /// it becomes MaxWaitMsPerChunk once the walk ends.
            /// </summary>
            public int BestTimeSliceMS { get; set; }

            public int CurrentTimeSliceWalkCount { get; set; }

            public int MaxRecordsProcessedInChunk { get; set; }

            /// <summary>
            /// Measured in record time, like ImageCaptureInterval. A point receives an image once
            /// its time is at least ImageCaptureInterval past this value.
            /// </summary>
            public double LastImageTime { get; set; }

            public double ImageCaptureInterval { get; set; }

            public bool DoAssignImagesToPoints { get; set; }

            /// <summary>
            /// Set once this thread has requested an image, so that ProcessRecords calls the image
            /// provider's Cleanup before it drops the entry.
            /// </summary>
            public bool IsRequestingImages { get; set; }
        }

        /// <summary>
        /// Every lookup uses Environment.CurrentManagedThreadId, so a whole run must stay on one
        /// thread. ProcessRecords loops synchronously, which keeps StreamRecords and the helpers it
        /// calls on that thread.
        /// </summary>
        private static Dictionary<int, DataAndEventRecordProcessingInfo> _transactionInfo = new();

        /// <summary>
        /// True only for the Creep procedure with ramp type 1 or 34. AddZone stores the result for
        /// each zone, and parsePayload tracks creep recovery only when it is set.
        /// </summary>
        private static bool CheckIfIsCreepFlag(
            ProcedureType procType,
            int rampType)
        {
            if (procType == ProcedureType.Creep &&
                (rampType == 1 || rampType == 34)) // AuxiliaryRampType.CreepStress(34) & BrightCreepStressControlled(1) ramps
                return true;
            else return false;
        }

        /// <summary>
        /// Creep-recovery bookkeeping for the current zone. ProcessRecords passes it from chunk to
        /// chunk and AddZone resets it. The Last* fields hold the latest point seen outside
        /// recovery mode, and OldTransStress holds the stress at the first point of recovery.
        /// </summary>
        private sealed class CreepState
        {
            public bool NeedRecoveryTime = false;
            public bool CurrentZoneIsCreepZone = false;

            public double LastStress = 0.0;
            public double OldTransStress = 0.0;
            public double LastDisplacement = 0.0;
            public double LastVelocity = 0.0;
            public double LastTime = 0.0;
            public double ZoneReferenceTime = 0.0;
        }


        /// <summary>
        /// Runs once per point of a creep zone, after parsePayload has read the whole payload. On a
        /// first point in recovery it writes the recovery torque, displacement and gap and arms the
        /// search for the time offset. Outside recovery it saves the point's values. During
        /// recovery it sets the recovery time offset at the first point whose stress ratio drops
        /// below the threshold.
        /// </summary>
        private static void setRecoveryScalars(bool isFirstPoint, ScalarBucket resultsZoneMainBucket, CreepState creepState, uint bitFlagsData, double lastTransStress, double lastTransTime, double lastTransDisplacement, double lastTransVelocity)
        {
            // Bit 128 of the value read from the creepflags column selects recovery mode; no other
            // bit is read here.
            bool isInCreepRecoveryMode = (bitFlagsData & 128) != 0;

            if (isFirstPoint & isInCreepRecoveryMode)
            {

                // Extrapolates displacement linearly from the last state held outside recovery to
                // the zone's reference time. For example, LastDisplacement 0.002, LastVelocity
                // 0.0001 and 2 s between LastTime and ZoneReferenceTime give 0.0022.
                double deltaTime = creepState.ZoneReferenceTime - creepState.LastTime;
                double recoveryDisplacement = creepState.LastDisplacement + creepState.LastVelocity * deltaTime;

                // Arms the offset search and takes this point's stress as the baseline. On this
                // same point the ratio below is then 1 for any non-zero stress, so the offset can
                // only be set on a later point.
                creepState.NeedRecoveryTime = true;
                creepState.OldTransStress = lastTransStress;

                ((SuperValue)resultsZoneMainBucket[ScalarIds.RecoveryTorque])
                    .SetValue(creepState.LastStress);

                ((SuperValue)resultsZoneMainBucket[ScalarIds.RecoveryDisplacement])
                    .SetValue(recoveryDisplacement);

                // For the first point, GapAtStart has already been set from psample2 when the zone
                // has that column, because parsePayload finishes its loop before it calls this
                // method.
                var gapAtStart = ((SuperValue)resultsZoneMainBucket[ScalarIds.GapAtStart]).GetNumericValue();

                ((SuperValue)resultsZoneMainBucket[ScalarIds.RecoveryGap])
                    .SetValue(gapAtStart);
            }

            // Every point outside recovery overwrites the saved state, so when recovery starts it
            // holds the point just before it.
            if (!isInCreepRecoveryMode)
            {
                creepState.LastStress = lastTransStress;
                creepState.LastDisplacement = lastTransDisplacement;
                creepState.LastVelocity = lastTransVelocity;
                creepState.LastTime = lastTransTime;
            }

            if (isInCreepRecoveryMode && creepState.NeedRecoveryTime)
            {
                var oldTransStress = creepState.OldTransStress;
                // Ratio of the current stress to the baseline. A zero baseline gives 0, so the
                // threshold test passes at once.
                var transBacklashRecoveryStressDellta = oldTransStress != 0.0 ? lastTransStress / oldTransStress : 0.0;

                // Example: with a baseline of 100, stresses of 70 and then 60 give ratios of 0.7
                // and 0.6. Only the second is below the threshold of about 0.632, so that point's
                // time becomes the recovery time offset.
                if (transBacklashRecoveryStressDellta < 0.6321205588285570609042552523056864085047513223908)
                {
                    // Clearing the flag makes the offset a one-time value for the zone; later
                    // recovery points leave it unchanged.
                    creepState.NeedRecoveryTime = false;

                    ((SuperValue)resultsZoneMainBucket[ScalarIds.RecoveryTimeOffset])
                        .SetValue(lastTransTime);

                }
            }
        }



        /// <summary>
        /// Copies a float value that parsePayload has just stored into the matching creep slot.
        /// Orthogonal and linear quantities share the same slots, so if a payload carried both, the
        /// one later in the zone's format order would win. Any other TocDef leaves all three slots
        /// unchanged.
        /// </summary>
        private static void CaptureCurrentCreepState(
        ref double lastTransStress,
        ref double lastTransDisplacement,
        ref double lastTransVelocity,
        TocDef tocDef,
        float addedValue)
        {
            switch (tocDef)
            {
                case TocDef.orthogonalstress:
                case TocDef.linearstress:
                    lastTransStress = addedValue;
                    break;

                case TocDef.orthogonaldisplacement:
                case TocDef.lineardisplacement:
                    lastTransDisplacement = addedValue;
                    break;

                case TocDef.orthogonalvelocity:
                case TocDef.linearvelocity:
                    lastTransVelocity = addedValue;
                    break;
            }
        }


        private const CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel ErrorLevel = CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error;
        /// <summary>
        /// Starting and highest chunk time budget, in milliseconds. The walk lowers the budget 5 ms
        /// at a time from here until the next step would go below MIN_TIME_SLICE_MS.
        /// </summary>
        private const int MAX_TIME_SLICE_MS = 200;
        private const int MIN_TIME_SLICE_MS = 50;
        /// <summary>
        /// The walk counter must exceed this value before the budget changes, so each budget lasts
        /// four chunks. Walking from 200 down to 50 therefore covers 31 budgets over 124 chunks.
        /// </summary>
        private const int MAX_TIME_SLICE_WALK_ITERATIONS = 3;
        /// <summary>
        /// Caps the records in one chunk even when the time budget has not run out.
        /// </summary>
        private const int MAX_POINTS_TO_PROCESS = 5000;

        /// <summary>
        /// Drives one channel's stream to its end on the calling thread. It repeats StreamRecords
        /// chunks until one reports no more data, records the final state, releases this thread's
        /// entry and image resources, and reports the elapsed time.
        /// </summary>
        public static void ProcessRecords(
            IResultsFile resultsFile,
            ISuperTartDB tartDB,
            ITartDataStreamReader tartDataStreamReader,
            ITartInstrNotify tartNotify,
            IDataPointImageProvider dataPointImageRetriever,
            IInstrumentPointData pointDataSink,
            IDataStreamRecordProcessorStateRecorder dataStreamRecordProcessorStateRecorder,
            DataChannel channelId,
            int maxReadWaitTimeInMs,
            CancellationToken cancellationToken)
        {
            dataStreamRecordProcessorStateRecorder.UpdateDataStreamRecordProcessorState(DataStreamRecordProcessorState.Processing);
            // Appears only in the exit message. It stays Deleted unless an EndZone record sets
            // ClosedAndZoneFinished or an exception sets Error.
            RemoteFileState state = RemoteFileState.Deleted;
            Stopwatch sw = Stopwatch.StartNew();


            try
            {
                // The parser reads through the stream reader with the given wait limit and
                // cancellation token, and calls OnNoDataToRead when it finds nothing to read. The
                // using declaration disposes it when the try block ends, whether normally or by an
                // exception.
                using var enumerator = RecordParser.Create(
                    65536,
                    tartDataStreamReader,
                    maxReadWaitTimeInMs,
                    cancellationToken,
                    () => OnNoDataToRead());


                // Passed by reference through every chunk, together with zone and creepState, so a
                // zone that spans several chunks keeps its first-point flag, results zone and
                // creep tracking.
                bool nextDataRecordIsFirstPoint = true;
                bool moreDataExpected = true;
                // Stays at its default until the first Zone record replaces it through AddZone.
                Zone zone = default;
                var creepState = new CreepState();

                while (moreDataExpected)
                {
                    moreDataExpected = StreamRecords(resultsFile, tartDB, tartDataStreamReader, tartNotify, dataPointImageRetriever, pointDataSink, dataStreamRecordProcessorStateRecorder, channelId, maxReadWaitTimeInMs, cancellationToken, ref nextDataRecordIsFirstPoint, ref zone, creepState, ref state, enumerator, useTransactionPerPoint: true);

                    // A short pause between chunks. Each chunk ends its own transaction before it
                    // returns, so no transaction stays open during the pause.
                    Thread.Sleep(3);
                }

            }
            catch (Exception ex)
            {
                // Any exception ends the run, including the ArgumentException that ProcessRecord
                // throws for an unknown record type. The recorder and the notifier are told, the
                // exit state becomes Error, and image-provider resources are released.
                dataStreamRecordProcessorStateRecorder.UpdateDataStreamRecordProcessorState(DataStreamRecordProcessorState.Error);
                tartNotify.Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, TartInstrError.DataProcessingException, ex.Message);
                var message = $"Channel: {channelId.ToString()}";
                tartNotify.Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, TartInstrError.DataProcessingException, message);
                state = RemoteFileState.Error;
                dataPointImageRetriever.Cleanup();
            }

            // If we had a successful transaction in DataPointImageRetriever.GetImageForDataPoint (which leaves ongoing transactions open on some threads),
            // we need to cleanup that transaction on the current thread (the last thread IFF there is more than one thread running).
            lock (_transactionDataLock)
            {
                // This runs after both normal and failed exits, so a later run on the same thread
                // starts with fresh chunk statistics and a fresh walk.
                if (_transactionInfo.TryGetValue(Environment.CurrentManagedThreadId, out var info))
                {
                    if (info.IsRequestingImages)
                    {
                        dataPointImageRetriever.Cleanup();
                    }
                }

                _transactionInfo.Remove(Environment.CurrentManagedThreadId);
            }

            // Data transfer is marked as finished only when no thread has an entry left.
            if (_transactionInfo.Count == 0)
            {
                LastTestHandler.IsTransferringData = false;
            }

            sw.Stop();
            // Two decimal places of seconds for the exit message, e.g. "Elapsed: 12.34s".
            string elapsedSeconds = sw.Elapsed.TotalSeconds.ToString("F2");
            var exitMessage = $"Exit ProcessRecords({channelId.ToString()}): {state.ToString()} Elapsed: {elapsedSeconds}s";
            tartNotify.Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, TartInstrError.DataDebugMsg, exitMessage);
        }

        /// <summary>
        /// Ends any open transaction when the parser finds no data, so a transaction does not stay
        /// open while it waits. The dictionary indexer throws if this thread has no entry;
        /// StreamRecords adds one before it first advances the enumerator.
        /// </summary>
        static void OnNoDataToRead()
        {
            lock(_transactionDataLock)
            {

                if(_transactionInfo[Environment.CurrentManagedThreadId].TransactionInProgress)
                    EndTransaction($"RecordParser indicates there is no data to read while within a transaction. Ending transaction");
            }
        }


        /// <summary>
        /// Handles one chunk. Records are read until MAX_POINTS_TO_PROCESS is reached, the time
        /// budget runs out, a Cancelled result arrives or the stream ends, and then the throughput
        /// figures and walk state are updated. Returns whether the caller should read another
        /// chunk.
        /// </summary>
        private static bool StreamRecords(
            IResultsFile resultsFile,
            ISuperTartDB tartDB,
            ITartDataStreamReader tartDataStreamReader,
            ITartInstrNotify tartNotify,
            IDataPointImageProvider dataPointImageRetriever,
            IInstrumentPointData pointDataSink,
            IDataStreamRecordProcessorStateRecorder dataStreamRecordProcessorStateRecorder,
            DataChannel channelId,
            int maxReadWaitTimeInMs,
            CancellationToken cancellationToken,
            ref bool nextDataRecordIsFirstPoint,
            ref Zone currentZone,
            CreepState creepState,
            ref RemoteFileState fileState,
            IEnumerator<(RecordParsingResult Result, Record Record)> enumerator,
            bool useTransactionPerPoint)
        {

            // Set to true after each processed record and to false at the end of the stream. A
            // Cancelled result breaks the loop without changing it, so cancellation stops the
            // outer loop only when no record came earlier in this chunk.
            bool hasMoreData = false;

            int recordCount = 0;
            // The two stopwatches start together. This one is checked against the budget after
            // each record, and the other one times the chunk for the rate figures.
            var mainProcessStopwatch = Stopwatch.StartNew();
            var chunkProcessStopwatch = Stopwatch.StartNew();

            int currentManagedThreadId = Environment.CurrentManagedThreadId;

            lock(_transactionDataLock) 
            {
                // The first chunk on a thread creates its entry with the largest budget and with
                // walk mode on.
                if(!_transactionInfo.TryGetValue(Environment.CurrentManagedThreadId, out DataAndEventRecordProcessingInfo? info))
                {
                    info = new DataAndEventRecordProcessingInfo()
                    {
                        MaxWaitMsPerChunk = MAX_TIME_SLICE_MS,
                        AvgNumRecordsProcessed = 0,
                        IsInTimeSliceWalkMode = true
                    };
                    _transactionInfo.Add(Environment.CurrentManagedThreadId, info);
                }
            }

            while (recordCount < MAX_POINTS_TO_PROCESS)
            {
                if (enumerator.MoveNext())
                {
                    (RecordParsingResult result, Record record) = enumerator.Current;

                    if (result == RecordParsingResult.Cancelled)
                    {
                        string cancelStatus = string.Format("Channel: {0}", channelId.ToString());
                        tartNotify.Notify(Info, TartInstrError.ForceOffline, cancelStatus); // Could be a normal test abortion via UI, but still some kind of problem/error was reported
                        break;
                    }

                    // Figure out transactions
                    lock (_transactionDataLock)
                    {
                        // Data and event records share one transaction per thread. The first of
                        // them opens it, and StartTransaction ignores later calls while it is
                        // open.
                        if((record.RecordType == IdentType.Data || record.RecordType == IdentType.Event) && !_transactionInfo[currentManagedThreadId].TransactionInProgress)  
                        {
                            StartTransaction(resultsFile, $"Record type is {record.RecordType}");
                        }
                        // Any other record type, such as a zone boundary, first closes the
                        // transaction, so zone creation and end-of-zone handling run outside the
                        // batched transaction.
                        if((record.RecordType != IdentType.Data && record.RecordType != IdentType.Event) && _transactionInfo[currentManagedThreadId].TransactionInProgress)
                        {
                            EndTransaction($"Record type is {record.RecordType}");
                        }
                    }

                    ProcessRecord(
                        resultsFile,
                        tartDB,
                        channelId,
                        dataPointImageRetriever,
                        dataStreamRecordProcessorStateRecorder,
                        ref fileState,
                        ref nextDataRecordIsFirstPoint,
                        ref currentZone,
                        in record,
                        tartNotify,
                        pointDataSink,
                        creepState
                        );

                    // Counts every record, including zone and event records, toward the chunk cap
                    // and the rate.
                    ++recordCount;

                    lock (_transactionDataLock)
                    {
                        if(_transactionInfo[currentManagedThreadId].IsInTimeSliceWalkMode)
                        {
                            _transactionInfo[currentManagedThreadId].TotalProcessed++;
                        }
                    }

                    hasMoreData = true;

                    lock (_transactionDataLock)
                    {
                        // The budget is checked only after a record has been processed, so a chunk
                        // can run past it by the time of one record.
                        if(mainProcessStopwatch.ElapsedMilliseconds > _transactionInfo[currentManagedThreadId].MaxWaitMsPerChunk)
                        {
                            if (_transactionInfo[currentManagedThreadId].TransactionInProgress)
                                EndTransaction("Max time expired");
                            break;
                        }
                    }
                }
                else
                {
                    // The enumerator has no more records, so the stream is treated as finished.
                    lock (_transactionDataLock)
                    {
                        if (_transactionInfo[currentManagedThreadId].TransactionInProgress)
                            EndTransaction("End of stream");
                    }

                    hasMoreData = false;
                    break;
                }
            }

            // Post-process
            lock(_transactionDataLock)
            {
                _transactionInfo[currentManagedThreadId].NumChunksProcessed++;
                // Integer average of the records counted during walk mode over all chunks. For
                // example, 3 chunks with 9000 records in total give 3000.
                _transactionInfo[currentManagedThreadId].AvgNumRecordsProcessed = (int)(_transactionInfo[currentManagedThreadId].TotalProcessed / _transactionInfo[currentManagedThreadId].NumChunksProcessed);
                // Converts the chunk time to seconds. For example, 1200 records in 150 ms give
                // 0.15 s, 6.67 Hz and 8000 records per second. A chunk timed at 0 ms gives
                // infinity, or NaN when it processed no record.
                double ams = (double)chunkProcessStopwatch.ElapsedMilliseconds / 1000d;
                double hz = 1d / (double)ams;
                double recordsPerSecond = (double)hz * (double)recordCount;

                _transactionInfo[currentManagedThreadId].RecordsPerSecond = recordsPerSecond;
                _transactionInfo[currentManagedThreadId].TotalRecordsPerSecond += recordsPerSecond;
                // A running mean of the per-chunk rates over all chunks processed on this thread.
                _transactionInfo[currentManagedThreadId].AvgRecordsPerSecond = _transactionInfo[currentManagedThreadId].NumChunksProcessed != 0 ? (double)_transactionInfo[currentManagedThreadId].TotalRecordsPerSecond / (double)_transactionInfo[currentManagedThreadId].NumChunksProcessed : 0d;

                LogMessageToConsole(DataHandlerLogLevel.Performance, $"AMS: {chunkProcessStopwatch.ElapsedMilliseconds}, MS: {_transactionInfo[currentManagedThreadId].MaxWaitMsPerChunk}, Batch: {recordCount}, RPS: {_transactionInfo[currentManagedThreadId].RecordsPerSecond}, ARPS: {_transactionInfo[currentManagedThreadId].AvgRecordsPerSecond}");

                if (_transactionInfo[currentManagedThreadId].IsInTimeSliceWalkMode)
                {
                    // A new best rate records the budget that produced it.
                    // MaxRecordsProcessedInChunk is updated only together with a new best rate.
                    if (_transactionInfo[currentManagedThreadId].RecordsPerSecond > _transactionInfo[currentManagedThreadId].MaxRecordsPerSecond)
                    {
                        _transactionInfo[currentManagedThreadId].MaxRecordsPerSecond = _transactionInfo[currentManagedThreadId].RecordsPerSecond;
                        
                        if (recordCount > _transactionInfo[currentManagedThreadId].MaxRecordsProcessedInChunk)
                            _transactionInfo[currentManagedThreadId].MaxRecordsProcessedInChunk = recordCount;

                        _transactionInfo[currentManagedThreadId].BestTimeSliceMS = _transactionInfo[currentManagedThreadId].MaxWaitMsPerChunk;
                    }

                    // Each chunk in walk mode counts toward the current budget, and the budget
                    // changes after four chunks.
                    _transactionInfo[currentManagedThreadId].CurrentTimeSliceWalkCount++;
                    if (_transactionInfo[currentManagedThreadId].CurrentTimeSliceWalkCount > MAX_TIME_SLICE_WALK_ITERATIONS)
                    {
                        LogMessageToConsole(DataHandlerLogLevel.Performance,
                            $"WALK RESULTS: Wait time: {_transactionInfo[currentManagedThreadId].MaxWaitMsPerChunk}, " +
                            $"Actual MS: {chunkProcessStopwatch.ElapsedMilliseconds}, " +
                            $"MS: {_transactionInfo[currentManagedThreadId].MaxWaitMsPerChunk}, " +
                            $"Max records per chunk: {_transactionInfo[currentManagedThreadId].MaxRecordsProcessedInChunk}, " +
                            $"Best wait time: {_transactionInfo[currentManagedThreadId].BestTimeSliceMS}");

                        _transactionInfo[currentManagedThreadId].CurrentTimeSliceWalkCount = 0;
                        // Lowers the budget by 5 ms, e.g. from 200 to 195, and the next four
                        // chunks are measured with it.
                        _transactionInfo[currentManagedThreadId].MaxWaitMsPerChunk -= 5; //arbitrary

                        LogMessageToConsole(DataHandlerLogLevel.Performance, $"WALK RESULTS: Trying wait time {_transactionInfo[currentManagedThreadId].MaxWaitMsPerChunk}");
                        // When the step leaves the range, the 50 ms budget has already had its
                        // four chunks and the value is 45. The budget then returns to the best one
                        // found, and walk mode stays off for the rest of this thread's run.
                        if (_transactionInfo[currentManagedThreadId].MaxWaitMsPerChunk < MIN_TIME_SLICE_MS)
                        {
                            _transactionInfo[currentManagedThreadId].MaxWaitMsPerChunk = _transactionInfo[currentManagedThreadId].BestTimeSliceMS;
                            _transactionInfo[currentManagedThreadId].IsInTimeSliceWalkMode = false;
                            LogMessageToConsole(DataHandlerLogLevel.Performance, $"WALK RESULTS: Wait time walking completed. Best wait time found is {_transactionInfo[currentManagedThreadId].BestTimeSliceMS} ms per chunk");
                        }
                    }
                }

            }              
            lock (_transactionDataLock)
            {
                // Closes any transaction still open, so no transaction stays open from one chunk
                // to the next.
                if (_transactionInfo[currentManagedThreadId].TransactionInProgress)
                    EndTransaction("End of chunk");
            }

            return hasMoreData;

        }

        /// <summary>
        /// Applies one record according to its type. Data and event records go to the current zone,
        /// EndZone finishes the zone, and Zone finishes the previous zone and opens a new one. Any
        /// other type throws.
        /// </summary>
        static void ProcessRecord(
            IResultsFile resultsFile,
            ISuperTartDB tartDB,
            DataChannel channelId,
            IDataPointImageProvider dataPointImageRetriever,
            IDataStreamRecordProcessorStateRecorder dataStreamRecordProcessorStateRecorder,
            ref RemoteFileState fileState,
            ref bool nextDataRecordIsFirstPoint,
            ref Zone currentZone,
            in Record record,
            ITartInstrNotify tartNotify,
            IInstrumentPointData pointDataSink,
            CreepState creepState
            )
        {
            var recordType = record.RecordType;
            switch (recordType)
            {
                case IdentType.Data:
                case IdentType.Event:
                    // The current zone is passed by value because adding a record never replaces
                    // it.
                    bool result = AddRecord(record, nextDataRecordIsFirstPoint, currentZone, currentZone.ResultsZone, tartDB, tartNotify, dataPointImageRetriever, pointDataSink, channelId, creepState);

                    // Cleared after the first data or event record of a zone. An event that
                    // arrives first also clears it, so the next data record is then not treated as
                    // the first point.
                    if (nextDataRecordIsFirstPoint)
                        nextDataRecordIsFirstPoint = false;

                    dataStreamRecordProcessorStateRecorder.IncrementDataAndEventRecordCounter();

                    // Only event records can return true, and only when EventHelper says the event
                    // asks for analysis.
                    if(result)
                        FireAnalysisEvent(resultsFile, ref currentZone, channelId, tartNotify);
                    break;
                case IdentType.EndZone:
                    tartNotify.Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, TartInstrError.DataDebugMsg, $"Channel {channelId} process EndZone");

                    // Finishes the zone and reports Done, but StreamRecords keeps reading records
                    // after this.
                    HandleEndZoneAnalysis(resultsFile, ref currentZone, channelId, tartNotify);
                    fileState = RemoteFileState.ClosedAndZoneFinished;
                    dataStreamRecordProcessorStateRecorder.UpdateDataStreamRecordProcessorState(DataStreamRecordProcessorState.Done);
                    break;
                case IdentType.StartZone:
                    
                    tartNotify.Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, TartInstrError.DataDebugMsg, $"Channel {channelId} process StartZone");
                    break;
                case IdentType.Zone:
                    
                    tartNotify.Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, TartInstrError.DataDebugMsg, $"Channel {channelId} process Zone");

                    // The previous zone is finished first, so a zone that gets no EndZone record
                    // is still finished before the next one starts.
                    HandleEndZoneAnalysis(resultsFile, ref currentZone, channelId, tartNotify);
                    currentZone = AddZone(record, resultsFile, tartDB, channelId, tartNotify, creepState);
                    // The next data record fills the new zone's start-of-zone scalars.
                    nextDataRecordIsFirstPoint = true;
                    break;
                default:
                    throw new ArgumentException("Unknown or unexpected record type: " + recordType.ToString());
            }
        }

        /// <summary>
        /// Data records always return false; event records return whether they asked for analysis.
        /// </summary>
        static bool AddRecord(Record record, bool isFirstPoint, Zone zone, IResultsZone resultsZone, ISuperTartDB tartDB, ITartInstrNotify tartNotify, IDataPointImageProvider dataPointImageRetriever, IInstrumentPointData pointDataSink, DataChannel channelId, CreepState creepState)
        {
            switch (record.RecordType)
            {
                case IdentType.Data:
                    AddDataRecord(record, isFirstPoint, zone, resultsZone, dataPointImageRetriever, tartNotify, pointDataSink, creepState);
                    return false;
                case IdentType.Event:
                    return AddEventRecord(record, zone, resultsZone, tartDB, tartNotify, channelId);
                default:
                    return false;
            }
        }


        /// <summary>
        /// Starts a new zone from a zone record: the record header holds the zone index, the test
        /// type and the zone options, the payload the TocDefs of each point. The results zone is
        /// appended to the file with the procedure and ramp type of the test, and the creep state
        /// is reset for it.
        /// </summary>
        static Zone AddZone(Record record, IResultsFile resultsFile, ISuperTartDB tartDB, DataChannel channelId, ITartInstrNotify tartNotify, CreepState creepState)
        {
            // MemoryMarshal.Read returns the header struct by value, so the zone index, test type,
            // options and count stay valid after the record buffer is reused.
            var header = MemoryMarshal.Read<TdbZoneSpecific>(record.UnsafeToCacheRemainderOfRecordHeader.Span);
            var testType = (AresTestID)header.Type;
            ProcedureType procType = AresTartTest.GetAresProcType(testType);
            int rampType = AresTartTest.GetAresRampType(testType);

            // Reinterprets the payload bytes as TocDef values without copying. A positive
            // header.Count smaller than the span trims the trailing entries, while 0 or a larger
            // count keeps the whole span.
            ReadOnlySpan<TocDef> tocDefs = MemoryMarshal.Cast<byte, TocDef>(record.UnsafeToCacheDataPayload.Span);
            if (header.Count > 0 && header.Count < tocDefs.Length)
                tocDefs = tocDefs.Slice(0, header.Count);

            var resultsFileMain = (IResultsFileMain)resultsFile;
            // The new zone is appended after the existing zones; its index becomes the Zone's
            // results-zone index.
            int resultsZoneIndex = resultsFileMain.Count;
            IResultsZone resultsZone = resultsFileMain.InsertZone(resultsZoneIndex, procType, rampType, ResultsFile.AddDefaultVariables.No, FromExperiment.Yes);
            // Named for its test and the instrument's zone index, as the G2's online file names its zones; an
            // orthogonal zone as the data pump's OSP namer names it.
            resultsZone.Name = procType == ProcedureType.OrthogonalOsc ? DataPumpHelpers.OrthognalZoneNamer(procType, rampType, (int)header.ZoneIndex)
                : string.Format("{0} - {1}", ProcedureFactoryGeneral.GetSubTypeNameStatic(procType, rampType), header.ZoneIndex);

            // Resets the creep tracking for the new zone and records whether it is a creep zone.
            creepState.CurrentZoneIsCreepZone = CheckIfIsCreepFlag(procType, rampType);
            creepState.NeedRecoveryTime = false;
            creepState.LastStress = 0.0;
            creepState.OldTransStress = 0.0;
            creepState.LastDisplacement = 0.0;
            creepState.LastVelocity = 0.0;
            creepState.LastTime = 0.0;
            // The zone record's time; setRecoveryScalars extrapolates the recovery displacement up
            // to it.
            creepState.ZoneReferenceTime = record.Time;

            // The formats computed here are reused to decode every data record of the zone.
            var (formats, waveType) = AddZoneVariables(resultsZone, tartDB, testType, header.ZoneOpt, tocDefs, tartNotify);

            return new Zone((int)header.ZoneIndex, resultsZoneIndex, header.ZoneOpt, waveType, formats, resultsZone, false);
        }

        /// <summary>
        /// Adds the point of a data record to the zone; the record header holds the point's index
        /// in its zone.
        /// </summary>
        static void AddDataRecord(Record record, bool isFirstPoint, Zone zone, IResultsZone resultsZone, IDataPointImageProvider dataPointImageRetriever, ITartInstrNotify tartNotify, IInstrumentPointData pointDataSink, CreepState creepState)
        {
            // Data records that arrive while there is no results zone are dropped.
            if (resultsZone is null)
                return;

            var header = MemoryMarshal.Read<TdbDataSpecific>(record.UnsafeToCacheRemainderOfRecordHeader.Span);
            // Zones hidden until loading ends skip the per-point backup; HandleEndZoneAnalysis
            // backs them up in bulk instead.
            AddDataObjects(isFirstPoint, zone.ResultsZoneIndex, resultsZone, dataPointImageRetriever, zone.WaveType, header.PointIndex, record.Time, zone.Opt, zone.Formats,
                           record.UnsafeToCacheDataPayload.Span, tartNotify, pointDataSink, creepState, addBackupPoint: !zone.HideResultsZoneFromUserUntilFinishedLoading);
        }

        /// <summary>
        /// Adds an instrument event to the zone; returns true when the event asks for analysis.
        /// </summary>
        static bool AddEventRecord(Record record, Zone zone, IResultsZone resultsZone, ISuperTartDB tartDB, ITartInstrNotify tartNotify, DataChannel channelId)
        {
            // Events that arrive while there is no results zone are dropped and never ask for
            // analysis.
            if (resultsZone is null)
                return false;

            var payload = record.UnsafeToCacheDataPayload.Span;
            // The same payload is stored as an event and is then checked for an analysis request.
            EventHelper.AddTartEvent(tartNotify, resultsZone, tartDB, record.Time, payload);
            return EventHelper.FireAnalysisEvent(payload);
        }

        /// <summary>
        /// Adds the zone's columns to its results matrix and builds one layout entry per TocDef,
        /// giving its cast type, element count, size, byte offset in each data payload and column
        /// index. It also collects wave bits for the zone's wave type.
        /// </summary>
        private static (IReadOnlyList<ZonePointValueMetadata> ZoneFormats, PointWaveType ZoneWaveType)
        AddZoneVariables(
            IResultsZone resultsZone,
            ISuperTartDB tartDB,
            AresTestID testType,
            ushort zoneOpt,
            ReadOnlySpan<TocDef> tocDefs,
            ITartInstrNotify tartNotify)
        {
            var rm = resultsZone.Matrix;
            var zonePointValueMetadatas = new List<ZonePointValueMetadata>();

            uint waveFlags = 0; // used to determine if it is shear, linear, or osp

            // These two must stay first, because AddDataObjects writes the time and the point
            // index to columns 0 and 1 by fixed number.
            rm.AddVariable(AresG3Variables.GetVariable(AresG3VariableIndex.Time), ValueStorageType.Float);
            rm.AddVariable(RheologyVariableConstants.ZonePointIndex, ValueStorageType.Int);

            // The remap mode depends on the procedure: FTSweep uses OSP, an oscillation zone with
            // the OspDma option uses AresDMAOsc, and a creep zone with ramp type 35 uses
            // AresDMATrans. Every other zone keeps its TocDef list unchanged.
            var remapMode = RemapMode.None;
            var procType = resultsZone.ProcedureType;

            if (procType == ProcedureType.FTSweep)
            {
                remapMode = RemapMode.OSP;
            }
            else if (procType == ProcedureType.OscillationMode &&
                     HasZoneOption(AresG3ZoneOpt.OspDma, zoneOpt))
            {
                remapMode = RemapMode.AresDMAOsc;
            }
            else if (procType == ProcedureType.Creep &&
                     resultsZone.RampType == 35) // AuxiliaryRampType.AresDMAControlledStrainSinusoidalTemp
            {
                remapMode = RemapMode.AresDMATrans;
            }

            // Columns and payload offsets follow the remapped list, so each data payload is
            // decoded in this order rather than in the zone record's order.
            TocDef[] resultsMatrixTocDefs = RemapTocDefs.HandleRemap(remapMode, tocDefs, tartNotify);

            // Offsets add up in list order. For example, a float, a single-element int32 of size 4
            // and a 256-element, 4-byte waveform entry get offsets 0, 4 and 8 and sizes 4, 4 and
            // 1024.
            for (int i = 0, l = resultsMatrixTocDefs.Length, offsetInPayload = 0; i < l; i++)
            {
                var tocDef = resultsMatrixTocDefs[i];

                var tocDefInt = (int)tocDef;
                var castType = tartDB.GetObjType(tocDef); if (tocDef == TocDef.peventn_phasevel) castType = TartCast.NONE; // TocDef pEventn_PhaseVel is incorrectly sent this way, as of the TeamG development driver iteration as of 2024-01-30

                int elementCount;
                int sizeInBytes;
                int variableIndex;

                if (castType == TartCast.FLOAT)
                {
                    elementCount = 1;
                    sizeInBytes = 4;

                    // Floats use the Ares-specific variable only when it is active for this test
                    // type, and fall back to the generic tart variable otherwise.
                    if (AresG3Variables.IsAresVariable(tocDefInt) && AresG3Variables.IsActiveAresVariable((AresG3VariableIndex)tocDefInt, testType))
                    {
                        variableIndex = AddTocDefToMatrix(rm, AresG3Variables.GetVariable((AresG3VariableIndex)tocDefInt));
                    }
                    else
                    {
                        variableIndex = AddTocDefToMatrix(rm, AresG3Variables.GetTartVariable(tocDef, castType));
                    }
                }
                else if (castType == TartCast.INT32 || castType == TartCast.UINT32)
                {
                    // The size comes from the database's element count times element size.
                    // parsePayload writes a value only for entries with exactly one element.
                    elementCount = tartDB.GetObjQty(tocDef);
                    sizeInBytes = elementCount * tartDB.GetObjSize(tocDef);

                    // Integer TocDefs choose the Ares variable without checking whether it is
                    // active, and are stored with Int storage.
                    var varGuid = AresG3Variables.IsAresVariable(tocDefInt) ? AresG3Variables.GetVariable((AresG3VariableIndex)tocDefInt) : AresG3Variables.GetTartVariable(tocDef, castType);
                    variableIndex = rm.AddVariable(varGuid, ValueStorageType.Int);
                }
                else
                {
                    // Any other cast type gets no column (index -1) and only takes up payload
                    // space. Waveform position entries also set a wave bit here.
                    switch (tocDef)
                    {
                        case TocDef.rotationalposdata: waveFlags |= 1u; break;
                        case TocDef.torquetransducerposdata: waveFlags |= 2u; break;
                        case TocDef.normaltransducerposdata: waveFlags |= 4u; break;
                        case TocDef.orthogonalposdata: waveFlags |= 64u; break;
                        case TocDef.linearposdata:     waveFlags |= 16u; break;
                        case TocDef.internaltemperaturesensorposdata: waveFlags |= 32u; break;
                    }

                    elementCount = tartDB.GetObjQty(tocDef);
                    sizeInBytes = elementCount * tartDB.GetObjSize(tocDef);
                    variableIndex = -1;
                }

                zonePointValueMetadatas.Add(new ZonePointValueMetadata(tocDef, castType, elementCount, sizeInBytes, offsetInPayload, variableIndex));
                offsetInPayload += sizeInBytes;
            }

            // Calculate the point wave type
            PointWaveType pointWaveType = DetermineZoneWaveType(testType, zoneOpt, waveFlags);

            return (zonePointValueMetadatas, pointWaveType);
        }

        private static PointWaveType DetermineZoneWaveType(AresTestID testType, ushort zoneOpt, uint waveBits)
        {
            // Determines the zone wave type (shear, linear, orthogonal or dynamic mechanical)
            if (testType == AresTestID.DETA)
                return PointWaveType.None;
            // 7 is 1|2|4: rotational, torque-transducer and normal-transducer position data. Any
            // extra bit, e.g. 7|16 = 23, matches no case and gives None.
            if (waveBits == 7u)
                return PointWaveType.Shear;
            // 48 is 16|32: linear position data plus internal temperature sensor position data.
            if (waveBits == 48u)
                return PointWaveType.Linear;
            // 71 is 64|7: orthogonal position data plus the three shear entries. The OspDma zone
            // option turns this into dynamic mechanical.
            if (waveBits == 71u)
                return HasZoneOption(AresG3ZoneOpt.OspDma, zoneOpt) ? PointWaveType.DynamicMechanical : PointWaveType.Orthogonal;
            
            return PointWaveType.None;
        }

        /// <summary>
        /// Adds the variable with the matrix's default storage, unlike the explicit Float and Int
        /// storage used elsewhere.
        /// </summary>
        static int AddTocDefToMatrix(ResultsMatrix rm, Guid id)
        {
            return rm.AddVariable(id);
        }

        /// <summary>
        /// Adds one point to the zone. It writes the time and the point index, decodes the payload
        /// into columns and scalars, and may request an image. It then attaches a point or flow
        /// waveform and backs up the point when asked to.
        /// </summary>
        static void AddDataObjects(bool isFirstPoint, int zoneIndex, IResultsZone resultsZone, IDataPointImageProvider dataPointImageRetriever, PointWaveType zoneWaveType, long recordIndex, double time, ushort zoneOpt, IReadOnlyList<ZonePointValueMetadata> zoneFormats, ReadOnlySpan<byte> payload, ITartInstrNotify tartNotify, IInstrumentPointData pointDataSink, CreepState creepState, bool addBackupPoint)
        {
            var resultsMatrix = resultsZone.Matrix;

            // Add point-level values
            int ptIndex = resultsMatrix.PointCount;
            // The point count is read before AddPoint, so it is the new row's index: with 10 rows,
            // the new point is row 10.
            resultsMatrix.AddPoint();
            resultsMatrix.SetValue(0, ptIndex, time, FromExperiment.Yes);  // FromExp irrelevant for results zones because it just a heads-up to invalidate analyzed results
            // The point index is stored 1-based, so a header PointIndex of 0 is stored as 1.
            resultsMatrix.SetValue(1, ptIndex, (int)recordIndex + 1, FromExperiment.Yes); //Point Index

            parsePayload(isFirstPoint, time, resultsZone.ScalarPool.MainBucket, zoneFormats, payload, resultsMatrix, ptIndex, tartNotify, creepState);

            bool retrieveImage = false;
            lock(_transactionDataLock)
            {
                if (_transactionInfo.TryGetValue(Environment.CurrentManagedThreadId, out var info))
                {
                    // Example: with an interval of 5 and a last image at 10, a point at time 14.9
                    // gets no image, while a point at 15 gets one and moves LastImageTime to 15.
                    if (info.DoAssignImagesToPoints && time - info.LastImageTime >= info.ImageCaptureInterval)
                    {
                        retrieveImage = true;
                        info.LastImageTime = time;
                        // Marks this thread so that ProcessRecords later releases image-provider
                        // resources.
                        info.IsRequestingImages = true;
                    }
                }
            }

            // The image is requested after the lock is released; AttachImageToPoint explains why.
            if (retrieveImage)
            {
                AttachImageToPoint(zoneIndex, dataPointImageRetriever, time, resultsMatrix, ptIndex, tartNotify);
            }


            // Point-level waveforms
            if (zoneWaveType is not PointWaveType.None)
                AddPointWaveIfNecessary(resultsMatrix, ptIndex, zoneFormats, zoneOpt, zoneWaveType, payload, pointDataSink);
            else if (HasFlowWaveForm(zoneOpt, resultsZone))
                AddFlowWaveMatrix(resultsMatrix, ptIndex, recordIndex, pointDataSink);

            // Points are backed up one at a time only for zones that are visible while loading.
            if(addBackupPoint)
                resultsZone.BackupPoint(ptIndex);
        }

        static void AttachImageToPoint(int zoneIndex,
            IDataPointImageProvider dataPointImageRetriever,
            double time,
            ResultsMatrix resultsMatrix,
            int ptIndex,
            ITartInstrNotify tartInstrNotify)
        {
            // We know GetImageForDataPoint will lock transaction related structures (see _transactionDataLock), so we don't want
            // to do that within this method lest we will have hung until the IO timeout
            var img = dataPointImageRetriever.GetImageForDataPoint(zoneIndex, ptIndex, time, 10d, tartInstrNotify);

            // A null image leaves the point without an attachment.
            if (img is not null)
            {
                try
                {
                    resultsMatrix.AddPointAttachment(
                        ptIndex,
                        new Attachment(AttachmentType.IMAGE, new ImageWrapper(img, ImageFormat.Jpeg)));
                }

                catch
                {
                    img.Dispose();
                    throw;
                }
            }
        }


        /// <summary>
        /// Decodes each layout entry of a data payload into its column. Floats pass through
        /// AresScaling and fill first-point scalars, and single-element integers may add UV
        /// scalars. In creep zones it then updates the recovery scalars from the values it saw.
        /// </summary>
        static void parsePayload(
            bool isFirstPoint,
            double pointTime,
            ScalarBucket resultsZoneMainBucket, 
            IReadOnlyList<ZonePointValueMetadata> zoneFormats,
            ReadOnlySpan<byte> payload,
            ResultsMatrix resultsMatrix,
            int ptIndex,
            ITartInstrNotify tartNotify,
            CreepState creepState)
        {

            uint creepFlags = 0;
            double lastTransStress = 0;
            // The point's own time serves as the creep time passed to setRecoveryScalars.
            double lastTransTime = pointTime;
            double lastTransDisplacement = 0;
            double lastTransVelocity = 0;
            bool creep = creepState.CurrentZoneIsCreepZone;

            for (int r = 0, payloadLen = payload.Length, zoneFormatsLen = zoneFormats.Count; r < zoneFormatsLen; r++)
            {
                var zoneFormat = zoneFormats[r];
                var castType = zoneFormat.TartCast;
                var tocDef = zoneFormat.TocDef;

                try
                {
                    if (castType == TartCast.FLOAT)
                    {
                        // Reads 4 bytes at the entry's offset; the stored and returned value is
                        // the scaled one, so creep tracking uses scaled values.
                        var added = AddFloatValue(isFirstPoint, resultsZoneMainBucket, resultsMatrix, ptIndex, tocDef, zoneFormat.ResultsColumnIndex, SpanFunctions.ReadSingleFromSpan(payload.Slice(zoneFormat.StartOffsetInPayload, zoneFormat.SizeInBytes))); ;
                        if(creep) CaptureCurrentCreepState(ref lastTransStress,
                                            ref lastTransDisplacement,
                                            ref lastTransVelocity,
                                            tocDef,
                                            addedValue: added);

                    }
                    else if ((castType == TartCast.INT32 || castType == TartCast.UINT32) && zoneFormat.ElementCount == 1)
                    {
                        // UINT32 entries are also read as signed little-endian int32 values;
                        // casting back to uint for creepFlags restores the original bits, so the
                        // bit-128 test still works.
                        var added = AddSinglElementInteger(isFirstPoint, resultsZoneMainBucket, resultsMatrix, ptIndex, tocDef, zoneFormat.ResultsColumnIndex, BinaryPrimitives.ReadInt32LittleEndian(payload.Slice(zoneFormat.StartOffsetInPayload, zoneFormat.SizeInBytes)));

                        if (creep && tocDef == TocDef.creepflags) 
                        {
                            creepFlags = (uint)added; 
                        }
                    }
                }
                catch (Exception _)
                {
                    // A failing entry, such as a slice that runs past the end of a short payload,
                    // is reported with its format and skipped, and the remaining entries are still
                    // decoded.
                    tartNotify.Notify(ErrorLevel, TartInstrError.DataObjectException, zoneFormat.ToString());
                }
            }
            // Runs after every entry has been decoded, so the stress, displacement, velocity and
            // flags of the whole point are available.
            if (creep)
            {
                setRecoveryScalars(isFirstPoint,
                                   resultsZoneMainBucket,
                                   creepState,
                                   creepFlags,
                                   lastTransStress,
                                   lastTransTime,
                                   lastTransDisplacement,
                                   lastTransVelocity);
            }
        }



        /// <summary>
        /// Stores one integer in its column. On a first point that has the UV pointer TocDef, it
        /// also copies the UV scaling scalars into the zone.
        /// </summary>
        private static int AddSinglElementInteger(
            bool isFirstPoint,
            ScalarBucket resultsZoneMainBucket,
            ResultsMatrix resultsMatrix,
            int ptIndex,
            TocDef tocDef,
            int resultsColumnIndex,
            int value)
        {
            resultsMatrix.SetValue(resultsColumnIndex, ptIndex, value, FromExperiment.Yes);

            if (tocDef == TocDef.uvpointer4664 /* uvPointer */ & isFirstPoint)
                AddUVScalingScalarsIfNecessary(resultsZoneMainBucket);

            return value;
        }

        private static float AddFloatValue(
            bool isFirstPoint,
            ScalarBucket resultsZoneMainBucket,
            ResultsMatrix resultsMatrix,
            int ptIndex,
            TocDef tocDef,
            int resultsColumnIndex,
            float value)
        {
            // The scaled value, not the raw float, goes into the matrix and into the first-point
            // scalars.
            var tweakedValue = AresScaling.TweakScaling(tocDef, value, InstrumentType.AresG3);
            resultsMatrix.SetValue(resultsColumnIndex, ptIndex, tweakedValue, FromExperiment.Yes);

            if (isFirstPoint)
            {
                AddScalarIfNecessary(resultsZoneMainBucket, tocDef, tweakedValue);
            }

            return tweakedValue;
        }

        /// <summary>
        /// Only these five TocDefs set start-of-zone scalars; any other TocDef sets none.
        /// </summary>
        private static void AddScalarIfNecessary(ScalarBucket resultsZoneMainBucket, TocDef tocDef, float value)
        {
            switch (tocDef)
            {
                case TocDef.orthogonalstress:
                    resultsZoneMainBucket[ScalarIds.TorqueAtStart].SetValue(value);
                    break;
                case TocDef.orthogonaldisplacement:
                    resultsZoneMainBucket[ScalarIds.DisplacementAtStart].SetValue(value);
                    break;
                case TocDef.psample2: // psample2 is the gap value
                    resultsZoneMainBucket[ScalarIds.GapAtStart].SetValue(value);
                    break;
                case TocDef.linearstress:
                    resultsZoneMainBucket[ScalarIds.ForceAtStart].SetValue(value);
                    break;
                case TocDef.lineardisplacement:
                    resultsZoneMainBucket[ScalarIds.LinearDisplacementAtStart].SetValue(value);
                    break;
            }
        }

        static void AddPointWaveIfNecessary(ResultsMatrix rm, int pointIndex, IReadOnlyList<ZonePointValueMetadata> zoneFormats, ushort zoneOpt, PointWaveType zoneWaveType, ReadOnlySpan<byte> payload, IInstrumentPointData pointDataSink)
        {
            // The waveform is built for every point, even when it is not attached, so that the
            // sink always holds the latest one.
            var wvfm = PointWaveFactory.BuildPointWave(zoneWaveType, zoneFormats, payload);

            // Orthogonal zones use the OSP waveform variable; shear, linear and dynamic mechanical
            // zones use the standard one.
            var attachmentVarIndex = (zoneWaveType is PointWaveType.Orthogonal) ? AresG3PointDataDefs.PointGraphOspTypeWaveform : AresG3PointDataDefs.PointGraphTypeWaveform;

            pointDataSink?.SetLastWaveformMatrix(wvfm, attachmentVarIndex);
            // Only zones with the WaveOn option store the waveform as a point attachment.
            if (HasZoneOption(AresG3ZoneOpt.WaveOn, zoneOpt))
            {
                rm.AddPointAttachment(pointIndex, new Attachment(AttachmentType.WAVEFORM, wvfm, AttachmentVisualNotification.WaveformYForEachSeries, attachmentVarIndex));
            }


        }


        static void AddFlowWaveMatrix(ResultsMatrix rm, int pointIndex, long recordIndex, IInstrumentPointData pointDataSink)
        {
            // The chunk index is 1-based like the point index column; checked makes a record index
            // too large for int throw OverflowException.
            int chunkIndex = checked((int)recordIndex + 1);
            // Prefer the pending waveforms held by the instrument for this chunk index,
            // then fall back to the stored steady waveform for the point.
            if (pointDataSink is AresG3Instrument agNotify)
            {
                // The pending path is tried twice, before and after all pending flow waveforms are
                // attached, and it applies only when the sink is an AresG3Instrument.
                if (agNotify.TryAttachFlowWaveformFromPending(chunkIndex))
                    return;
                agNotify.TryAttachAllPendingFlowWaveforms();
                if (agNotify.TryAttachFlowWaveformFromPending(chunkIndex))
                    return;
            }

            // Falls back to a steady waveform taken from PointWaveFactory for this chunk index;
            // without one, the point gets no waveform.
            if (PointWaveFactory.TryTakeStdyWaveformForPoint(chunkIndex, out var stMtrx, out var attachmentVarIndex))
            {
                rm.AddPointAttachment(pointIndex, new Attachment(AttachmentType.WAVEFORM, stMtrx, AttachmentVisualNotification.WaveformYForEachSeries, attachmentVarIndex));
                pointDataSink?.SetLastWaveformMatrix(stMtrx, attachmentVarIndex);
            }
        }


        static bool HasZoneOption(AresG3ZoneOpt opt, ushort zoneOpt)
        {
            // True when any bit of opt is set in zoneOpt. For example, an option bit of 4 is found
            // in zone options 6 but not in 3.
            return ((ushort)opt & zoneOpt) != 0;
        }

        static bool HasZone2Option(AresG3Zone2Opt opt, ushort zone2Opt)
        {
            return ((ushort)opt & zone2Opt) != 0;
        }

        /// <summary>
        /// Runs only when the app hosts an AresG3Instrument. It refreshes the instrument's UV scale
        /// factor and offset from the tart dictionary, then adds those scalars to the zone's main
        /// bucket.
        /// </summary>
        private static void AddUVScalingScalarsIfNecessary(ScalarBucket resultsZoneMainBucket)
        {
            if (MainApp.App is IHasInstrument instHost && instHost.Instrument is AresG3Instrument agInstrument)
            {
                var srcScalars = agInstrument.GeneralScalars.Bucket;
                srcScalars[RheologyScalarIds.UVScaleFactor].SetNumericValue((double)agInstrument.SuperTart.TartDic.GetTV(TocDef.UV_SCALE).GetFloat());
                srcScalars[RheologyScalarIds.UVScaleOffset].SetNumericValue((double)agInstrument.SuperTart.TartDic.GetTV(TocDef.UV_OFFSET).GetFloat());

                resultsZoneMainBucket.Add(srcScalars[RheologyScalarIds.UVScaleFactor]);
                resultsZoneMainBucket.Add(srcScalars[RheologyScalarIds.UVScaleOffset]);
            }
        }
        /// <summary>
        /// Finishes a zone. A zone hidden while loading is first backed up in bulk, and the backup
        /// time is reported. It is then inserted at the end of the results file unless it has been
        /// marked for deletion. A call without a results zone does nothing.
        /// </summary>
        private static void HandleEndZoneAnalysis(
            IResultsFile resultsFile,
            ref Zone zone,
            DataChannel channelId,
            ITartInstrNotify tartNotify)
        {
            var resultsZone = zone.ResultsZone;
            if (resultsZone is null)
                return;

            if (zone.HideResultsZoneFromUserUntilFinishedLoading)
            {
                Stopwatch sw = Stopwatch.StartNew();
                ((IResultsZoneMain)resultsZone).UnsafeBackupAfterAllExperimentDataAdded();
                sw.Stop();
                tartNotify.Notify(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, TartInstrError.DataDebugMsg, $"Channel {channelId.ToString()}: Bulk results zone backup took {sw.ElapsedMilliseconds.ToString(System.Globalization.CultureInfo.InvariantCulture)}ms");
            }

            // Only channel A opens a results-file transaction, which lasts until the method
            // returns. Other channels use null, which a using declaration accepts and does not
            // dispose.
            using var _ = channelId == DataChannel.A ? (Transaction?)Transaction.On(resultsFile) : null;

            if (zone.HideResultsZoneFromUserUntilFinishedLoading && !ZoneDeleteMgr.IsMarkedForDelete(resultsZone))
            {
                ((IResultsFileMain)resultsFile).InsertPreviouslyCreatedZoneForThisFile(((IResultsFileMain)resultsFile).Count, zone.ResultsZone!, FromExperiment.Yes);
            }
        }

        /// <summary>
        /// Runs analysis on the results file only for channel A, only when a results zone exists,
        /// and only when DataHandlerTransform reports that analysis is needed.
        /// </summary>
        private static void FireAnalysisEvent(
            IResultsFile resultsFile,
            ref Zone zone,
            DataChannel channelId,
            ITartInstrNotify tartNotify)
        {
            var isChannelA = channelId == DataChannel.A;
            var resultsZone = zone.ResultsZone;
            if (resultsZone is null || !isChannelA)
                return;

            if (DataHandlerTransform.NeedAnalysis(resultsFile))
            {
                DataHandlerTransform.DoAnalysis(resultsFile);
            }
        }

        /// <summary>
        /// True only for a flow zone with ramp type 3 whose zone options include WaveOn.
        /// </summary>
        private static bool HasFlowWaveForm(ushort zoneOpt, IResultsZone zone)
        {
            if (HasZoneOption(AresG3ZoneOpt.WaveOn, zoneOpt))
            {
                if (zone.ProcedureType == ProcedureType.FlowMode && zone.RampType == 3) // AresG3RampType-constant-rate
                    return true;
            }

            return false;
        }

        private static StepRampType GetSecondStreamRampType(bool isOsp, ReadOnlySpan<TocDef> tocDefs)
        {
            var retValue = StepRampType.controlledstrain /* 4 */;
            if (tocDefs.ToArray().Contains(TocDef.duallogfrequencysweep))
                retValue = isOsp ? StepRampType.orthogonaldynamic /* 7 */ : StepRampType.aresDMAControlledStrainSinusoidalTemp /* 35 */;

            return retValue;
        }

        /// <summary>
        /// Opens a transaction on the given object for this thread unless one is already open. It
        /// needs the thread's entry, which StreamRecords has created.
        /// </summary>
        private static void StartTransaction(ITransactionable transactionable, string optionalDebugMessage = "")
        {
            lock (_transactionDataLock)
            {
                int currentManagedThreadId = Environment.CurrentManagedThreadId; 

                var transInProgress = _transactionInfo[currentManagedThreadId].TransactionInProgress;
                if (!transInProgress)
                {
                    _transactionInfo[currentManagedThreadId].Transaction = Transaction.On(transactionable);
                    _transactionInfo[currentManagedThreadId].TransactionInProgress = true;
                }
            }
        }

        /// <summary>
        /// Disposes this thread's open transaction and clears the flag; when no transaction is
        /// open, it does nothing.
        /// </summary>
        private static void EndTransaction(string optionalDebugMessage = "")
        {
            lock (_transactionDataLock)
            {
                int currentManagedThreadId = Environment.CurrentManagedThreadId;

                var transPendInProgress = _transactionInfo[currentManagedThreadId].TransactionInProgress;

                if (transPendInProgress)
                {
                    LogMessageToConsole(DataHandlerLogLevel.TransactionInfo, $"End transaction: {optionalDebugMessage}, thread ID: {Environment.CurrentManagedThreadId}");
                    var t = _transactionInfo[currentManagedThreadId].Transaction;
                    t?.Dispose();
                    _transactionInfo[currentManagedThreadId].Transaction = t;
                    _transactionInfo[currentManagedThreadId].TransactionInProgress = false;
                }
            }
        }

        static void LogMessageToConsole(DataHandlerLogLevel logLevel, string message)
        {
        }

    }
}
