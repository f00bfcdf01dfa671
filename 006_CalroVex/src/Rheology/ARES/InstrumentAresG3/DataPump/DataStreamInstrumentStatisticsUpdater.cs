/*
 * Polls the instrument's point, record and zone counters from the TartDB dictionary and pushes
 * them into a recorder until the stream-processing task finishes or the caller cancels. When the
 * loop stops, it awaits the processing task. A failure there, or in the polling itself, is then
 * reported through the notifier instead of faulting the returned task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAresG3;
using TARTDB = CalroVex.Rheology.ARES.TartDBWrapperG3;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal static class DataStreamInstrumentStatisticsUpdater
    {
        public static async Task StartUpdatingDataStreamInstrumentStatisticsAsync(TARTDB.ISuperTartDB tartDB,
                                                                                  TARTDB.TocDef pointCountTocDef,
                                                                                  TARTDB.TocDef recordCountTocDef,
                                                                                  TARTDB.TocDef zoneCountTocDef,
                                                                                  IDataStreamInstrumentStateRecorder dataStreamInstrumentStateRecorder,
                                                                                  ITartInstrNotify tartNotify,
                                                                                  int pollingIntervalInMs,
                                                                                  Task streamProcessingTask,
                                                                                  CancellationToken cancellationToken)
        {
            try
            {
                using(CancellationTokenSource cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
                {
                    // Any completion of the processing task, including a fault or a cancellation,
                    // cancels the linked source and ends the polling.
                    streamProcessingTask.ContinueWith(_ => cts.Cancel(), TaskContinuationOptions.ExecuteSynchronously);

                    // If the caller's token cancels first, the finally block still waits for the
                    // processing task to end before this method returns.
                    try
                    {
                        var tok = cts.Token;
                        var tartDBDictionary = tartDB.TartDic;

                        while(!tok.IsCancellationRequested)
                        {
                            // The three counters are read one after another, not as one atomic
                            // snapshot.
                            dataStreamInstrumentStateRecorder.UpdateInstrumentExperimentCounters(tartDBDictionary[pointCountTocDef].GetInt(),
                                                                                                 tartDBDictionary[recordCountTocDef].GetInt(),
                                                                                                 tartDBDictionary[zoneCountTocDef].GetInt());

                            // Task.Delay throws when the token is cancelled; the empty
                            // continuation absorbs that, so the loop ends through its condition
                            // instead of an exception.
                            await Task.Delay(pollingIntervalInMs, tok).ContinueWith(_ => { }).ConfigureAwait(false);
                        }
                    }
                    finally
                    {
                        // bubble errors up
                        await streamProcessingTask.ConfigureAwait(false);
                    }
                }
            }
            catch (Exception e)
            {
                // The full exception text goes out as a critical error, and only the message goes
                // out at ErrorExp level.
                tartNotify.Notify(NotificationLevel.CriticalError, 
                                  TartInstrError.DataProcessingException, 
                                  e.ToString());

                // to get the new dialog to raise
                tartNotify.Notify(NotificationLevel.ErrorExp, 
                                  TartInstrError.DataProcessingException, 
                                  e.Message);
            }
        }
    }
}
