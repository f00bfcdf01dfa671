/*
 * Holds the progress of one data channel, shared between the polling updater, the record processor
 * and readers such as DataMonitor. The updater writes the instrument's point, record and zone
 * totals, and the processor sets the state and counts processed records. Every read and write
 * takes the same lock, so the three instrument counters change together and the processed count
 * increments atomically. Reset returns all counters to zero and the state to Idle for a new run.
 */
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using D = CalroVex.Rheology.ARES.TartDBWrapperG3.DataStreamManager;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    public sealed class StreamMonitor
              :IDataStreamStateReader
              ,IDataStreamInstrumentStateRecorder
              ,IDataStreamRecordProcessorStateRecorder
    {
        /// <summary>
        /// Guards every field below. Volatile alone would neither make the increment atomic nor
        /// keep the three counters consistent with each other.
        /// </summary>
        private readonly object _lock = new object();

        private readonly D.DataChannel m_dataChannel;

        private volatile int m_pointCount;
        private volatile int m_recordCount;
        private volatile int m_zoneCount;
        private volatile DataStreamRecordProcessorState m_state;
        private volatile int m_processedDataAndEventRecordCount;

        public StreamMonitor(D.DataChannel dataChannel)
        {
            lock(_lock)
            {
                this.m_dataChannel = dataChannel;
                m_state = DataStreamRecordProcessorState.Idle;
            }
        }

        #region IDataStreamInstrumentStateReader + IDataStreamInstrumentStateRecorder

        public int PointCount
        {
            get
            {
                lock(_lock)
                {
                    return m_pointCount;
                }
            }
        }

        /// <summary>
        /// This is the instrument-reported total, while ProcessedCount counts records handled
        /// locally; DataMonitor divides the second by the first.
        /// </summary>
        public int RecordCount
        {
            get
            {
                lock(_lock)
                {
                    return m_recordCount;
                }
            }
        }

        public int ZoneCount
        {
            get
            {
                lock(_lock)
                {
                    return m_zoneCount;
                }
            }
        }

        /// <summary>
        /// The new values replace the old ones wholesale; nothing checks that they only grow.
        /// </summary>
        public void UpdateInstrumentExperimentCounters(int pointCount,
                                                       int recordCount,
                                                       int zoneCount)
        {
            lock(_lock)
            {
                this.m_pointCount = pointCount;
                this.m_recordCount = recordCount;
                this.m_zoneCount = zoneCount;
            }
        }

        #endregion

        #region IDataStreamRecordProcessorStateReader + ...Recorder

        public DataStreamRecordProcessorState State
        {
            get
            {
                lock(_lock)
                {
                    return m_state;
                }
            }
        }

        public void UpdateDataStreamRecordProcessorState(DataStreamRecordProcessorState state)
        {
            lock(_lock)
            {
                m_state = state;
            }
        }

        #endregion

        #region IDataStreamProcessStateReader + IDataStreamProcessStateRecorder

        public int ProcessedCount
        {
            get
            {
                lock(_lock)
                {
                    return m_processedDataAndEventRecordCount;
                }
            }
        }

        /// <summary>
        /// Only Reset brings this counter back to zero; nothing here decrements it.
        /// </summary>
        public void IncrementDataAndEventRecordCounter()
        {
            lock(_lock)
            {
                m_processedDataAndEventRecordCount++;
            }
        }

        #endregion

        public void Reset()
        {

            lock(_lock)
            {
                this.m_pointCount = 0;
                this.m_recordCount = 0;
                this.m_zoneCount = 0;

                m_state = DataStreamRecordProcessorState.Idle;

                this.m_processedDataAndEventRecordCount = 0;
            }

        }

        public override string ToString()
        {
            lock(_lock)
            {
                // The properties take the lock again from inside it. C# lock is re-entrant on the
                // same thread, so this does not deadlock.
                return $"Channel {m_dataChannel} Records Processed: {ProcessedCount:N0} Total: {RecordCount:N0}";
            }
        }

    }
}
