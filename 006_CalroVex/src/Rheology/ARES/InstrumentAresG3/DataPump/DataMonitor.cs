/*
 * Combines the two per-channel StreamMonitor objects (channel One and channel Two) into one view
 * of data-stream processing. State merges the two channel states by priority, and
 * ProcessingPercent turns the summed processed and total record counts into a percentage. While a
 * channel is processing or in error, ProcessingPercent also drives calcRemainingTime, which keeps
 * a start time and start count in fields. Reading State when no channel is processing clears that
 * start time, so the next run measures its rate from scratch.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System;
using D = CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;


namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    public sealed class DataMonitor
    {
        /// <summary>
        /// DateTime.MinValue means no processing run is being timed; the first rate calculation of
        /// a run sets both this and startProcessingCount.
        /// </summary>
        private DateTime postProcessStart;
        private int startProcessingCount;

        #region Constructors

        public DataMonitor()
        {
            DataOne = new StreamMonitor(D.DataChannel.One);
            DataTwo = new StreamMonitor(D.DataChannel.Two);

            postProcessStart = DateTime.MinValue;
            startProcessingCount = -1;
        }

        #endregion Constructors

        #region Instance Properties/Indexers

        /// <summary>
        /// The priority order is Processing, then Error, then Done. Done needs both channels done,
        /// so one Done channel and one Idle channel reports Idle.
        /// </summary>
        public DataStreamRecordProcessorState State
        {
            get
            {
                if (DataOne.State == DataStreamRecordProcessorState.Processing ||
                    DataTwo.State == DataStreamRecordProcessorState.Processing)
                {
                    return DataStreamRecordProcessorState.Processing;
                }

                // This line is reached only when no channel is processing, so this getter has the
                // side effect of ending the current timing run.
                postProcessStart = DateTime.MinValue;

                if (DataOne.State == DataStreamRecordProcessorState.Error ||
                    DataTwo.State == DataStreamRecordProcessorState.Error)
                {
                    return DataStreamRecordProcessorState.Error;
                }

                if (DataOne.State == DataStreamRecordProcessorState.Done && 
                    DataTwo.State == DataStreamRecordProcessorState.Done)
                {
                    return DataStreamRecordProcessorState.Done;
                }

                return DataStreamRecordProcessorState.Idle;
            }
        }

        public double ProcessingPercent
        {
            get
            {
                double result = 0.0;
                // Example: totals of 300 and 100 with 150 and 50 processed give 100.0 * 200 / 400
                // = 50.0. With no totals yet the result stays 0.0. Idle and Done both report
                // 100.0.
                if(State == DataStreamRecordProcessorState.Processing ||
                   State == DataStreamRecordProcessorState.Error)
                {
                    int totalRecordCount = DataOne.RecordCount + DataTwo.RecordCount;
                    if (totalRecordCount > 0)
                    {
                        int processedCount = DataOne.ProcessedCount + DataTwo.ProcessedCount;
                        result = 100.0 * processedCount / totalRecordCount;
                    }
                    calcRemainingTime(result);
                }
                else
                    result = 100.0;
                return result;
            }
        }

        public StreamMonitor DataOne { get; private set; }

        public StreamMonitor DataTwo { get; private set; }

        #endregion Instance Properties/Indexers

        #region Instance Methods

        private void calcRemainingTime(double processedPercent)
        {
            int totalRecordCount = DataOne.RecordCount + DataTwo.RecordCount;
            int processedCount = DataOne.ProcessedCount + DataTwo.ProcessedCount;

            if(postProcessStart == DateTime.MinValue)
            {
                postProcessStart = DateTime.Now;
                startProcessingCount = processedCount;
            }

            double postProcessSeconds = (DateTime.Now - postProcessStart).TotalSeconds;
            // Until more than one second has passed, a fixed 5000 records per second is assumed.
            // Example: a start count of 100 and 300 processed four seconds later give 50 per
            // second.
            double processingRate =
                postProcessSeconds > 1.0 ? (1.0 * processedCount - startProcessingCount) / postProcessSeconds : 5000.0;

            int recordsRemaining = totalRecordCount - processedCount;

            // Example: 400 total and 300 processed leave 100 records, which at 50 per second gives
            // 2 seconds.
            double remainingSeconds = recordsRemaining / processingRate;
        }

        #endregion Instance Methods
    }
}
