/*
 * Runs record processing for one data channel. It opens a TLS stream reader to the instrument's
 * server on the given download port and hands it, with the results file, sinks and state recorder,
 * to DataStreamRecordProcessor.ProcessRecords, blocking until that returns. An exception from
 * processing is reported through the notifier, not rethrown. The reader is disposed whether
 * processing ends normally or fails.
 */
using System;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using TARTDB = CalroVex.Rheology.ARES.TartDBWrapperG3;
using D = CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;
using System.Threading;
using CalroVex.CommonComponents.InstrumentAresG3;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal static class DataStreamResultsMgr
    {
        #region Static Methods

        /// <summary>
        /// maxReadWaitTimeInMs and cancellationToken are passed to the processor unchanged.
        /// </summary>
        public static void Run(TARTDB.ISuperTartDB tartDB,
                               D.DataChannel channelId,
                               IResultsFile resultsFile,
                               ITartInstrNotify tartNotify,
                               IDataPointImageProvider dataPointImageRetriever,
                               IInstrumentPointData pointDataSink,
                               IDataStreamRecordProcessorStateRecorder dataStreamRecordProcessorStateRecorder,
                               int maxReadWaitTimeInMs,
                               ushort instrumentFileDownloadPort,
                               CancellationToken cancellationToken)
        {
            // The reader is created outside the try, so a failure while constructing it reaches
            // the caller instead of the notifier.
            using(D.ITartDataStreamReader tartDataStreamReader = new D.AresTlsClient(tartDB.ServerString, instrumentFileDownloadPort, channelId))
            {
                try
                {
                    DataStreamRecordProcessor.ProcessRecords(resultsFile,
                                                             tartDB,
                                                             tartDataStreamReader,
                                                             tartNotify,
                                                             dataPointImageRetriever,
                                                             pointDataSink,
                                                             dataStreamRecordProcessorStateRecorder,
                                                             channelId,
                                                             maxReadWaitTimeInMs,
                                                             cancellationToken);
                }
                catch (Exception e)
                {
                    // As in the statistics updater, the full text goes out as a critical error and
                    // only the message at ErrorExp level, here tagged DataDebugMsg.
                    tartNotify.Notify(NotificationLevel.CriticalError, 
                                      TartInstrError.DataDebugMsg, 
                                      e.ToString());

                    // to get the new dialog to raise
                    tartNotify.Notify(NotificationLevel.ErrorExp, 
                                      TartInstrError.DataDebugMsg, 
                                      e.Message);
                }
            }
        }

        #endregion Static Methods
    }
}
