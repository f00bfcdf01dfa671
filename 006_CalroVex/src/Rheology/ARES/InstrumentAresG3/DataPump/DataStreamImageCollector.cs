/*
 * Captures camera frames on a timer during an experiment and hands them out to data points by
 * experiment time. A producer loop polls the zone count from the instrument database and pushes
 * each new zone's index and capture interval into a channel. A consumer loop reads that channel
 * and, while the current zone has an interval, grabs a frame from the image provider on every tick
 * and appends it with its experiment time to a static list. GetImageForDataPoint picks a frame
 * from that list for a point's time and trims older frames. The list, its lock, the capture
 * interval and its stopwatch are static, so all instances share them; Cleanup cancels the loops,
 * waits for them and disposes the buffered frames.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Channels;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.Common.General;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal sealed class DataStreamImageCollector : IDataPointImageProvider
    {
        private const int LastZoneIndex = int.MinValue;

        /// <summary>
        /// Atomically swapped immutable snapshot of a keyed image table; Dispose releases every
        /// image it holds.
        /// </summary>
        private readonly Immutable2.ReferenceAtom<CollectedImageData> m_collectedImageData;
        /// <summary>
        /// Linked to the constructor's token, so either the caller's token or Cleanup/Dispose stops
        /// both loops.
        /// </summary>
        private CancellationTokenSource m_cancellationTokenSource;
        /// <summary>
        /// The combined producer/consumer task; Cleanup and Dispose wait on it after cancelling,
        /// and Dispose sets it to null so a second call skips the teardown.
        /// </summary>
        private Task m_task;
        private readonly ITartInstrNotify m_tartNotify;
        /// <summary>
        /// Frames in capture order, oldest first; shared by every instance and only touched under
        /// _imageCollectionLock.
        /// </summary>
        private static List<ImageItem> _images = new List<ImageItem>();
        private static object _imageCollectionLock = new object();
        /// <summary>
        /// Restarted when a capturing zone starts and after each lookup that passes the gate in
        /// GetImageForDataPoint, so it measures time since whichever of those came last.
        /// </summary>
        private static Stopwatch _imageCaptureStopwatch;
        /// <summary>
        /// Capture interval in seconds of the latest zone, or null when that zone does not capture;
        /// written by the zone poller and read by GetImageForDataPoint.
        /// </summary>
        private static double? _cameraImageCaptureInterval;
        /// <summary>
        /// 0/1 flags flipped with Interlocked so each kind of notification is sent at most once
        /// until the next constructor resets them.
        /// </summary>
        private static int _imageCollectorExceptionNotifySent;
        private static int _nullCaptureImageWarningSent;

        private const long IMAGE_TIME_BUFFER_TICKS = 10_000_000L;

        /// <summary>
        /// Immutable state held by the atom: the next key to assign and the table itself; a change
        /// builds a new instance through Swap.
        /// </summary>
        private sealed class CollectedImageData
        {
            public readonly int NextTableKey;
            public readonly Immutable2.IImmutableDictionary<int, Tuple<int, double, Image>> ImageTable;

            public CollectedImageData(
                int nextTableKey,
                Immutable2.IImmutableDictionary<int, Tuple<int, double, Image>> imageTable)
            {
                NextTableKey = nextTableKey;
                ImageTable = imageTable;
            }
        }

        /// <summary>
        /// A captured frame with its experiment time, kept both as seconds and as TimeSpan ticks.
        /// </summary>
        private class ImageItem
        {
            public long Ticks { get; }
            public Image Image { get; }
            public double Seconds { get; }

            public ImageItem(double seconds, long ticks, Image image)
            {
                Ticks = ticks;
                Image = image;
                Seconds = seconds;
            }
        }

        /// <summary>
        /// Starts collection at once; the task is kept, not awaited, so construction does not
        /// block, and the work begins only when the stopwatch promise completes.
        /// </summary>
        public DataStreamImageCollector(
            ISuperTartDB tartDB,
            ITartInstrNotify tartNotify,
            IImageProvider imageProvider,
            TocDef zoneCountTocDef,
            int tartZoneChannel,
            Task<Stopwatch> localExperimentExecutionTimeStopwatchPromise,
            CancellationToken cancellationToken)
        {
            // Reset the once-only notification flags so this collector can again report its first
            // exception and its first missing frame.
            Interlocked.Exchange(ref _imageCollectorExceptionNotifySent, 0);
            Interlocked.Exchange(ref _nullCaptureImageWarningSent, 0);
            m_tartNotify = tartNotify;
            m_collectedImageData =
                new Immutable2.ReferenceAtom<CollectedImageData>(
                    new CollectedImageData(0, Immutable2.ImmutableDictionary<int, Tuple<int, double, Image>>.Empty));
            m_cancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            m_task =
                ExecuteImageCollectionTasksAsync(
                    tartDB,
                    tartNotify,
                    imageProvider,
                    zoneCountTocDef,
                    tartZoneChannel,
                    localExperimentExecutionTimeStopwatchPromise,
                    m_collectedImageData,
                    m_cancellationTokenSource.Token);
        }

        public void Cleanup()
        {
            m_cancellationTokenSource.Cancel();
            m_task.Wait();
            lock (_imageCollectionLock)
            {
                for (int i = 0; i < _images.Count; ++i)
                {
                    _images[i].Image.Dispose();
                }

                _images.Clear();
            }
        }

        /// <summary>
        /// Waits for the experiment stopwatch, then runs the zone poller and the image consumer
        /// concurrently until both end. If the promise reports cancellation nothing starts and only
        /// a debug message is sent; any exception from the pair is reported once through
        /// notifyImageException instead of faulting the task that Cleanup and Dispose wait on.
        /// </summary>
        private static async Task ExecuteImageCollectionTasksAsync(
            ISuperTartDB tartDB,
            ITartInstrNotify tartNotify,
            IImageProvider imageProvider,
            TocDef zoneCountTocDef,
            int tartZoneChannel,
            Task<Stopwatch> localExperimentExecutionTimeStopwatchPromise,
            Immutable2.ReferenceAtom<CollectedImageData> collectedImageData,
            CancellationToken cancellationToken)
        {
            // Carries (zone index, capture interval in seconds) from the poller to the consumer; a
            // null interval means the zone captures nothing.
            IChannel<(int zoneIndex, double? imageCaptureInterval)> zoneDataChannel =
                Channel.CreateBuffered<(int, double?)>(1, BufferFullBehavior.DropNewest);
            try
            {
                (bool cancelled, Stopwatch localExperimentExecutionTimeStopwatch) =
                    await localExperimentExecutionTimeStopwatchPromise.DisableCancellationThrow().ConfigureAwait(false);
                if (cancelled)
                {
                    tartNotify.Notify(
                        NotificationLevel.DataDebugMsg,
                        TartInstrError.DataDebugMsg,
                        "Zone image collection cancelled");
                    return;
                }

                await Task.WhenAll(
                        CollectImagesAsync(
                            tartNotify,
                            imageProvider,
                            collectedImageData,
                            zoneDataChannel,
                            localExperimentExecutionTimeStopwatch,
                            cancellationToken),
                        StartZoneDataCollectionAsync(
                            tartDB,
                            tartNotify,
                            zoneCountTocDef,
                            tartZoneChannel,
                            zoneDataChannel,
                            cancellationToken))
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                notifyImageException(ex);
            }
        }

        /// <summary>
        /// Polls the zone count and, whenever it has grown, reads only the newest zone, so a zone
        /// that starts and ends between polls is not read here. Example: the count jumps from 1 to
        /// 3; zoneIndex becomes 2 and zone 1's record is never fetched.
        /// </summary>
        private static async Task StartZoneDataCollectionAsync(
            ISuperTartDB tartDB,
            ITartInstrNotify tartNotify,
            TocDef zoneCountTocDef,
            int tartZoneChannel,
            IChannel<(int zoneIndex, double? imageCaptureInterval)> zoneDataChannel,
            CancellationToken cancellationToken)
        {
            try
            {
                tartNotify.Notify(NotificationLevel.DataDebugMsg, TartInstrError.InfoMsg, "Starting image capture thread");
                int currentZoneCount = 0;
                while (!cancellationToken.IsCancellationRequested)
                {
                    int newestZoneCount = (int)tartDB.GetObject(zoneCountTocDef);
                    if (currentZoneCount < newestZoneCount)
                    {
                        await WriteSkippedZonesIfNecessaryAsync(
                            zoneDataChannel,
                            currentZoneCount,
                            newestZoneCount,
                            cancellationToken).ConfigureAwait(false);
                        currentZoneCount = newestZoneCount;
                        // The newest zone's index is the count minus one: a count of 3 reads zone
                        // 2.
                        int zoneIndex = newestZoneCount - 1;
                        ZoneRec zoneRecord = tartDB.GetZone(tartZoneChannel, zoneIndex);

                        // A low nibble of 14 in Ident marks the end zone, as the message below
                        // states; closing the channel is what makes the consumer loop finish.
                        if ((zoneRecord.Ident & 0x0F) == 14)
                        {
                            zoneDataChannel.Close();
                            tartNotify.Notify(
                                NotificationLevel.DataDebugMsg,
                                TartInstrError.InfoMsg,
                                "Zone image capture interval collection: EndZone record found. Exiting.");
                            return;
                        }

                        (double? maximumAcquisitionInterval, double? imageCaptureInterval) =
                            GetImageAcqIntervals(zoneRecord.ZoneOpt);

                        // Stored statically for GetImageForDataPoint; the stopwatch restarts only
                        // when the new zone captures, so a non-capturing zone leaves the earlier
                        // stopwatch running.
                        _cameraImageCaptureInterval = imageCaptureInterval;
                        if (_cameraImageCaptureInterval != null)
                        {
                            _imageCaptureStopwatch = Stopwatch.StartNew();
                        }

                        tartNotify.Notify(
                            NotificationLevel.DataDebugMsg,
                            TartInstrError.InfoMsg,
                            $"ZoneIndex {zoneIndex} ImageInterval: {_cameraImageCaptureInterval}[s]");
                        // Cancellation during the write is swallowed; the loop condition then ends
                        // the poller.
                        await zoneDataChannel.WriteAsync((zoneIndex, imageCaptureInterval), cancellationToken)
                            .DisableCancellationThrow()
                            .ConfigureAwait(false);
                    }
                    else
                    {
                        // No new zone: wait half a second before polling again; cancellation ends
                        // the wait early without throwing.
                        await Task.Delay(500, cancellationToken).DisableCancellationThrow().ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reported once with an "Image collection" prefix; the finally block still logs
                // the end of the thread.
                notifyImageException(ex, "Image collection");
            }
            finally
            {
                tartNotify.Notify(NotificationLevel.DataDebugMsg, TartInstrError.InfoMsg, "Finished image capture thread");
            }
        }

        private static async Task WriteSkippedZonesIfNecessaryAsync(
            IChannel<(int zoneIndex, double? imageCaptureInterval)> zoneDataChannel,
            int currentZoneCount,
            int newestZoneCount,
            CancellationToken cancellationToken)
        {
            int skippedZoneCount = currentZoneCount - (newestZoneCount - 1);
            for (int i = 0; i < skippedZoneCount; ++i)
            {
                await zoneDataChannel.WriteAsync((currentZoneCount + i, null), cancellationToken)
                    .DisableCancellationThrow()
                    .ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Decodes a zone option word: the 4 bit switches capture on, and bits 4–15 give a rate of
        /// at least 1. The rate is returned as the maximum acquisition interval, and half of it, or
        /// 0.25 when the rate is 1, as the capture interval in seconds. Example: 0x0044 gives rate
        /// 4 and (4, 2); 0x0004 gives rate 0, raised to 1, and (1, 0.25); 0x0040 has capture off
        /// and gives (null, null).
        /// </summary>
        public static (double? maximumAcquisitionInterval, double? imageCaptureInterval) GetImageAcqIntervals(ushort zoneOption)
        {
            bool captureImages = (zoneOption & 4) != 0;
            if (!captureImages)
            {
                return (null, null);
            }

            int captureImageRate = Math.Max(1, (zoneOption & 0xfff0) >> 4);
            return (captureImageRate, (captureImageRate == 1) ? 0.25 : captureImageRate / 2);
        }

        /// <summary>
        /// Wraps the consumer loop so its exceptions are reported once instead of propagated, and
        /// logs its start and end.
        /// </summary>
        private static async Task CollectImagesAsync(
            ITartInstrNotify tartNotify,
            IImageProvider imageProvider,
            Immutable2.ReferenceAtom<CollectedImageData> collectedImageData,
            IChannel<(int zoneIndex, double? imageCaptureInterval)> zoneDataChannel,
            Stopwatch localExperimentExecutionTimeStopwatch,
            CancellationToken cancellationToken)
        {
            try
            {
                tartNotify.Notify(NotificationLevel.DataDebugMsg, TartInstrError.InfoMsg, "Starting image capture logical thread");
                await CollectAndDistributeImagesAsync(
                    tartNotify,
                    imageProvider,
                    collectedImageData,
                    localExperimentExecutionTimeStopwatch,
                    zoneDataChannel,
                    cancellationToken).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                notifyImageException(ex);
            }
            finally
            {
                tartNotify.Notify(NotificationLevel.DataDebugMsg, TartInstrError.InfoMsg, "Finished image capture logical thread");
            }
        }

        /// <summary>
        /// Consumer loop. It waits on two tasks at once: slot 0 is the capture timer, or a
        /// never-completing task when the zone does not capture, and slot 1 is the pending channel
        /// read. A completed read switches zone and interval and restarts the timer; a timer tick
        /// re-arms it. After either event a frame is captured whenever an interval is set, so a
        /// zone's first frame is taken as soon as the zone arrives. The loop ends only when a read
        /// reports cancellation or a closed channel.
        /// </summary>
        private static async Task CollectAndDistributeImagesAsync(
            ITartInstrNotify tartNotify,
            IImageProvider imageProvider,
            Immutable2.ReferenceAtom<CollectedImageData> collectedImageData,
            Stopwatch localExperimentExecutionTimeStopwatch,
            IChannel<(int zoneIndex, double? imageCaptureInterval)> zoneDataChannel,
            CancellationToken cancellationTokenToUse)
        {
            int currentZoneIndex = -1;
            // Stands in for the timer while no interval is set, so WhenAny then waits for the next
            // zone only.
            Task neverCompletedTask = new TaskCompletionSource<EmptyType>().Task;
            Task<(bool, (ChannelOperationResult, (int, double?)))> zoneTask = null;
            Task[] tasks = { neverCompletedTask, null };
            double? currentImageCaptureIntervalInMs = null;
            while (true)
            {
                // A new read starts only after the previous one was consumed, so at most one read
                // is outstanding.
                if (zoneTask == null)
                {
                    zoneTask = zoneDataChannel.ReadAsync(cancellationTokenToUse).DisableCancellationThrow().AsTask();
                    tasks[1] = zoneTask;
                }

                Task completedTask = await Task.WhenAny(tasks).ConfigureAwait(false);
                if (completedTask == zoneTask)
                {
                    (bool continueExecution, int localCurrentZoneIndex, double? localCurrentImageCaptureIntervalInMs) =
                        ProcessZoneTaskCompleted(tartNotify, collectedImageData, localExperimentExecutionTimeStopwatch, currentZoneIndex, zoneTask);
                    currentZoneIndex = localCurrentZoneIndex;
                    currentImageCaptureIntervalInMs = localCurrentImageCaptureIntervalInMs;
                    if (continueExecution)
                    {
                        zoneTask = null;
                        // Example: a 2 s interval arrives here as 2000 ms and gives a 2000 ms
                        // delay between frames; 0.25 s gives 250 ms.
                        tasks[0] = currentImageCaptureIntervalInMs == null
                            ? neverCompletedTask
                            : Task.Delay((int)(currentImageCaptureIntervalInMs.Value));
                    }
                    else
                    {
                        break;
                    }
                }
                else if (currentImageCaptureIntervalInMs != null)
                {
                    // The timer fired: the next period starts before this capture, so capture time
                    // counts inside the period.
                    tasks[0] = Task.Delay((int)(currentImageCaptureIntervalInMs.Value));
                }

                if (currentImageCaptureIntervalInMs != null)
                {
                    AddNextImage(
                        localExperimentExecutionTimeStopwatch,
                        imageProvider,
                        currentZoneIndex,
                        collectedImageData);
                }
            }
        }

        /// <summary>
        /// Turns a finished channel read into (keep running, zone index, interval in ms).
        /// Cancellation and a closed channel both return false so the loop stops; otherwise the
        /// seconds are multiplied by 1000, and a null interval stays null because the lifted
        /// multiply keeps it null.
        /// </summary>
        private static (bool, int, double?) ProcessZoneTaskCompleted(
            ITartInstrNotify tartNotify,
            Immutable2.ReferenceAtom<CollectedImageData> collectedImageData,
            Stopwatch localExperimentExecutionTimeStopwatch,
            int currentZoneIndex,
            Task<(bool, (ChannelOperationResult, (int, double?)))> zoneTask)
        {
            (bool cancelled, (ChannelOperationResult channelOperationResult, (int zoneIndex, double? imageCaptureInterval))) = zoneTask.Result;
            if (cancelled)
            {
                NotifyImageCaptureCancellation(tartNotify);
                return (false, 0, null);
            }

            if (channelOperationResult == ChannelOperationResult.ChannelClosed)
            {
                tartNotify.Notify(NotificationLevel.DataDebugMsg, TartInstrError.InfoMsg, "Image capture EndZone");
                return (false, 0, null);
            }

            bool continueExecution = true;
            int localCurrentZoneIndex = zoneIndex;
            double? localCurrentImageCaptureIntervalInMs = imageCaptureInterval * 1000.0;
            return (continueExecution, localCurrentZoneIndex, localCurrentImageCaptureIntervalInMs);
        }

        private static void NotifyImageCaptureCancellation(ITartInstrNotify tartNotify)
        {
            tartNotify.Notify(NotificationLevel.DataDebugMsg, TartInstrError.InfoMsg, "Image capture cancelled");
        }

        /// <summary>
        /// The time is taken before capturing. secondsNow holds the stopwatch's milliseconds, and
        /// dividing by 1000 gives seconds, so 2500 ms stores Seconds 2.5 and Ticks 25,000,000. A
        /// frame that fails to capture is not added.
        /// </summary>
        private static void AddNextImage(
            Stopwatch localExperimentExecutionTimeStopwatch,
            IImageProvider imageProvider,
            int currentZoneIndex,
            Immutable2.ReferenceAtom<CollectedImageData> collectedImageData)
        {
            double secondsNow = localExperimentExecutionTimeStopwatch.ElapsedMilliseconds;
            if (TryCaptureImage(imageProvider, out Image image))
            {
                lock (_imageCollectionLock)
                {
                    _images.Add(new ImageItem(secondsNow / 1000.0, SecondsToTicks(secondsNow / 1000), image));
                }
            }
        }

        /// <summary>
        /// The cast truncates toward zero; 2.5 s gives 25,000,000 ticks at 10,000,000 ticks per
        /// second.
        /// </summary>
        private static long SecondsToTicks(double seconds)
        {
            return (long)(seconds * TimeSpan.TicksPerSecond);
        }

        /// <summary>
        /// Never throws: a null frame triggers the one-time no-frame warning and an exception
        /// triggers the one-time exception report, and both return false with image null.
        /// </summary>
        private static bool TryCaptureImage(IImageProvider imageProvider, out Image image)
        {
            try
            {
                image = imageProvider.CreateCopyOfLastCapturedImage();
                if (image == null)
                {
                    notifyNoCameraFrameOnce();
                    return false;
                }

                return true;
            }
            catch (Exception e)
            {
                notifyImageException(e);
                image = null;
                return false;
            }
        }

        /// <summary>
        /// Chooses a frame for a data point from the shared list. The gate passes when frames exist
        /// and either a capture interval has elapsed on the stopwatch or the point is the first
        /// (pointIndex 0). The index is the time since the oldest frame divided by the interval,
        /// rounded: oldest at 10.0 s, point at 12.1 s, interval 0.5 gives 4.2, so 4. If no frame
        /// qualifies, null is returned.
        /// </summary>
        public Image GetImageForDataPoint(int zoneIndex, int pointIndex, double pointTime, double maxTimeDiff, ITartInstrNotify tartInstrNotify)
        {
            Image imageToReturn = null;
            lock (_imageCollectionLock)
            if (_images.Count > 0 && _cameraImageCaptureInterval != null && _imageCaptureStopwatch.Elapsed.TotalSeconds > _cameraImageCaptureInterval.Value || _images.Count > 0 && pointIndex == 0)
            {
                if (_images.Count > 0)
                {
                    var timeDifference = pointTime - _images.First().Seconds;
                    double? captureInterval = _cameraImageCaptureInterval;
                    int indexToUse =
                        captureInterval == null ? -1 : Convert.ToInt32(timeDifference / captureInterval.Value);
                    if (indexToUse > 0 && indexToUse < _images.Count - 1)
                    {
                        // An index strictly between 0 and the last position selects that frame; it
                        // stays in the list, which still disposes it at Cleanup or a later trim.
                        imageToReturn = _images[indexToUse].Image;

                        // Frames older than the returned one are removed here and disposed in the
                        // background so the data path is not held up.
                        List<ImageItem> staleImages = _images.GetRange(0, indexToUse - 1);
                        // For index 4 this removes frames 0–2, keeping frame 3 and the returned
                        // frame 4 in the list.
                        _images.RemoveRange(0, indexToUse - 1);
                        Task.Factory.StartNew(() =>
                        {
                            for (int i = 0; i < staleImages.Count; i++)
                            {
                                staleImages[i].Image.Dispose();
                            }
                        });
                    }
                    else if (Math.Abs(pointTime - _images.Last().Seconds) < 1.0)
                    {
                        lock (_imageCollectionLock)
                        {
                            // The returned frame leaves the list undisposed, while every older
                            // frame is disposed now.
                            imageToReturn = _images.Last().Image;
                            for (int i = 0; i < _images.Count - 1; i++)
                            {
                                _images[i].Image.Dispose();
                            }
                            _images.Clear();
                        }
                    }
                }

                // Restarted whenever the gate passes, even if no frame was returned, so the next
                // interval-based pick waits a full capture interval.
                _imageCaptureStopwatch.Restart();
            }

            return imageToReturn;
        }

        private static void RemoveTableEntry(Immutable2.ReferenceAtom<CollectedImageData> collectedImageData, int tableEntryKey)
        {
            collectedImageData.Swap(
                (cid, keyToRemove) =>
                    new CollectedImageData(cid.NextTableKey, cid.ImageTable.Disassociate(keyToRemove)),
                tableEntryKey);
        }

        /// <summary>
        /// Cancel comes before Wait so both loops end before the token source and table images are
        /// disposed; m_task is set to null so a repeated Dispose skips this block, and the shared
        /// list is emptied under the lock afterwards.
        /// </summary>
        public void Dispose()
        {
            if (m_task != null)
            {
                m_cancellationTokenSource.Cancel();

                m_task.Wait();

                m_cancellationTokenSource.Dispose();
                DisposeImagesInCollectedImageDataTable();

                m_task = null;
            }

            lock (_imageCollectionLock)
            {
                _images.Clear();
            }
        }

        /// <summary>
        /// Releases every non-null image in the atom's current table snapshot.
        /// </summary>
        private void DisposeImagesInCollectedImageDataTable()
        {
            foreach (var item in m_collectedImageData.Get().ImageTable)
            {
                if (item.Value.Item3 != null)
                    item.Value.Item3.Dispose();
            }
        }

        /// <summary>
        /// Only the first call after construction sends anything, and later exceptions are dropped.
        /// With msg the text is "msg: exception message", otherwise it starts with "Image collector
        /// exception".
        /// </summary>
        private static void notifyImageException(Exception ex, string msg = null)
        {
            if (Interlocked.CompareExchange(ref _imageCollectorExceptionNotifySent, 1, 0) != 0)
            {
                return;
            }

            string notifyMessage = msg == null ? "Image collector exception " + ex.Message : msg + ": " + ex.Message;
            MainAppNotify.NotifyNoDialogDebug(notifyMessage, ex);
        }

        /// <summary>
        /// Warns once per collector that capture returned no frame; the constructor resets the
        /// flag.
        /// </summary>
        private static void notifyNoCameraFrameOnce()
        {
            if (Interlocked.CompareExchange(ref _nullCaptureImageWarningSent, 1, 0) != 0)
            {
                return;
            }

            MainAppNotify.NotifyNoDialogDebug(
                "Image capture: no camera frame is available (camera tool window may be closed, not visible, or capture disabled). Images are not being recorded for data points until frames are available.");
        }
    }
}
