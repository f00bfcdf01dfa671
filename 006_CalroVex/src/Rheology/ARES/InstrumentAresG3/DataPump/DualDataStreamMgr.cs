/*
 * Drives a two-channel data download for one experiment and merges the second channel into the
 * first when both are done. Run starts a background data task and a statistics task for each
 * channel. Channel A writes into the primary results file, using the UDC point, record and zone
 * counters and an optional image collector. Channel B writes into a fresh secondary results file,
 * using the SDC counters and an image retriever that does nothing. Run blocks until all four tasks
 * finish, disposes the retrievers, and then calls SecondStreamSplitter.SplitZones to combine the
 * two results files.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;
using CalroVex.Utils;
using DataStreamManager = CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal static class DualDataStreamMgr
    {
        public static void Run(
            ISuperTartDB tartDB,
            IResultsFile rfPri,
            DataMonitor dataMonitor,
            bool experimentIsStartingNow,
            Task<Stopwatch> localExperimentExecutionTimeStopwatchPromise,
            int maxReadWaitTimeInMs,
            ushort instrumentFileDownloadPort,
            int instrumentStatisticsPollingIntervalInMs,
            CancellationToken cancellationToken)
        {
            // The application's instrument is cast to three interfaces; if it lacks any one of
            // them, the cast throws before either stream starts.
            var instrument = ((IHasInstrument) CalroVex.Utils.MainApp.App).Instrument;
            var tartNotify = (ITartInstrNotify)instrument;
            var pointDataSink = (IInstrumentPointData)instrument;

            StreamMonitor dataOneMonitor = dataMonitor.DataOne;
            // Each channel's monitor is reset before its tasks start, so its counters begin at
            // zero for this run.
            dataOneMonitor.Reset();
            // Channel B collects into this separate results file. It only reaches rfPri through
            // SplitZones, after both streams have finished.
            IResultsFile rfSec = new ResultsFileAresG3();
            
            // Both retrievers are disposed when this block exits, which is after WaitAll, so image
            // collection stays alive for the whole of channel A's processing.
            using (var dataOneImageRetriever = CreateChannelOneDataPointImageRetriever(tartDB, tartNotify, experimentIsStartingNow, localExperimentExecutionTimeStopwatchPromise, cancellationToken))
            using (var dataTwoImageRetriever = new DoNothingDataPointImageRetriever())
            {
                // Reset before either background task starts, so both channels see the default
                // transform settings.
                DataTransformSettings.Instance.ResetToDefaults();

                // Channel A feeds the primary results file, and its statistics come from the UDC
                // point, record and zone counters.
                var dataTasks1 = StartDataStreamBackgroundProcessingTasks(tartDB, DataStreamManager.DataChannel.A, rfPri, tartNotify, dataOneImageRetriever, pointDataSink, dataOneMonitor, TocDef.Numpoints_UDC, TocDef.Numrecords_UDC, TocDef.ZoneIndex_UDC, maxReadWaitTimeInMs, instrumentFileDownloadPort, instrumentStatisticsPollingIntervalInMs, cancellationToken);

                var dataTaskPri = dataTasks1.Item1;
                var statsTask1 = dataTasks1.Item2;

                StreamMonitor dataTwoMonitor = dataMonitor.DataTwo;
                dataTwoMonitor.Reset();

                // Channel B mirrors channel A, but uses the secondary file, the SDC counters and
                // the retriever that does nothing.
                var dataTasks2 = StartDataStreamBackgroundProcessingTasks(tartDB, DataStreamManager.DataChannel.B, rfSec, tartNotify, dataTwoImageRetriever, pointDataSink, dataTwoMonitor, TocDef.Numpoints_SDC, TocDef.Numrecords_SDC, TocDef.ZoneIndex_SDC, maxReadWaitTimeInMs, instrumentFileDownloadPort, instrumentStatisticsPollingIntervalInMs, cancellationToken);

                var dataTaskSec = dataTasks2.Item1;
                var statsTask2 = dataTasks2.Item2;

                tartNotify.Notify(NotificationLevel.Normal, TartInstrError.DataDebugMsg, $"Started to wait for data stream background tasks to complete at {DateTime.Now:yyyy-MM-dd hh:mm:ss.fff}");
                // Blocks until both channels and both statistics tasks end. If any of them faults
                // or is cancelled, WaitAll throws an AggregateException and Run leaves before the
                // split.
                Task.WaitAll(new[] {dataTaskPri, statsTask1, dataTaskSec, statsTask2});
                tartNotify.Notify(NotificationLevel.Normal, TartInstrError.DataDebugMsg, $"Finished waiting for data stream background tasks to complete at {DateTime.Now:yyyy-MM-dd hh:mm:ss.fff}");
            }
            try
            {
                // When Doc is null the using statement gets null, which C# allows, so the split
                // runs without a transaction.
                using (rfPri.Doc == null ? null : (IDisposable)Transaction.On(rfPri.Doc))
                    SecondStreamSplitter.SplitZones(rfPri, rfSec);
            }
            catch (Exception ex)
            {
                // A failure while splitting is shown to the user as error dialog 29499 and is not
                // rethrown.
                CalroVex.Utils.MainAppNotify.NotifyDialog(NotificationLevel.Error, 29499, ex.Message, (Exception) ex, false);
            }
        }

        private static IDataPointImageProvider CreateChannelOneDataPointImageRetriever(
            ISuperTartDB tartDB,
            ITartInstrNotify tartNotify,
            bool experimentIsStartingNow,
            Task<Stopwatch> localExperimentExecutionTimeStopwatchPromise,
            CancellationToken cancellationToken)
        {
            // Only channel one can collect images, and only when an image provider is available at
            // experiment start.
            var (isDebugImgRequest, imgProvider) = GetImageCaptureInputs(experimentIsStartingNow);

            if (isDebugImgRequest)
            {
                return new DataStreamImageCollector(tartDB, tartNotify, imgProvider, TocDef.DataPointImage_UDC, 0, localExperimentExecutionTimeStopwatchPromise, cancellationToken);
            }

            return new DoNothingDataPointImageRetriever();
        }
        
        private static (bool isDebugImgRequest, IImageProvider imgProvider) GetImageCaptureInputs(bool experimentIsStartingNow)
        {
            // The && short-circuits, so the instrument is not checked for an image provider unless
            // the experiment is starting now.
            if (experimentIsStartingNow && TryRetrieveImageProvider(out var imgProvider))
            {
                return (isDebugImgRequest: true, imageProvider: imgProvider);
            }

            return (isDebugImgRequest: false, imageProvider: null);
        }

        private static (Task dataTask, Task statisticsTask) StartDataStreamBackgroundProcessingTasks(
            ISuperTartDB tartDB,
            DataStreamManager.DataChannel dataChannel,
            IResultsFile resultsFile,
            ITartInstrNotify tartNotify,
            IDataPointImageProvider dataPointImageRetriever,
            IInstrumentPointData pointDataSink,
            StreamMonitor streamMonitor,
            TocDef pointCountTocDef,
            TocDef recordCountTocDef,
            TocDef zoneCountTocDef,
            int maxReadWaitTimeInMs,
            ushort instrumentFileDownloadPort,
            int instrumentStatisticsPollingIntervalInMs,
            CancellationToken cancellationToken)
        {
            // LongRunning asks the scheduler for a dedicated thread, rather than a pool thread,
            // for the synchronous DataStreamResultsMgr.Run call.
            var dataTask = Task.Factory.StartNew(() => DataStreamResultsMgr.Run(tartDB, dataChannel, resultsFile, tartNotify, dataPointImageRetriever, pointDataSink, streamMonitor, maxReadWaitTimeInMs, instrumentFileDownloadPort, cancellationToken), TaskCreationOptions.LongRunning);

            // The statistics task starts right after the data task and receives that dataTask as
            // an argument. The caller waits on both tasks.
            return (dataTask, DataStreamInstrumentStatisticsUpdater.StartUpdatingDataStreamInstrumentStatisticsAsync(tartDB, pointCountTocDef, recordCountTocDef, zoneCountTocDef, streamMonitor, tartNotify, instrumentStatisticsPollingIntervalInMs, dataTask, cancellationToken));
        }
        
        private static bool TryRetrieveImageProvider(out IImageProvider imageProvider)
        {
            // Succeeds only if the app implements IHasInstrument and its instrument also
            // implements IImageProvider.
            if (CalroVex.Utils.MainApp.App is IHasInstrument app && app.Instrument is IImageProvider imgPrvdr)
            {
                imageProvider = imgPrvdr;
                return true;
            }

            imageProvider = null;
            return false;
        }
    }
}
