/*
 * Buffers data records in a first-in, first-out queue shared between a producer calling AddData
 * and a consumer waiting on DataAvailableEvent. All queue access takes the same lock, and the
 * event is signalled whenever records remain to be read. Derived readers start requests through
 * RequestData and may supply heat-sink and circulator temperatures that AddData stamps into each
 * record. They stop in Stop, which Dispose calls before closing the event.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Creep
{
    internal abstract class PtDataReader : IDisposable
    {
        bool _alreadyDisposed;
        readonly List<PtData> _data = new List<PtData>();
        /// <summary>
        /// Guards _data; Count is read inside other locked methods, which works because the lock is
        /// re-entrant on the same thread.
        /// </summary>
        readonly object _key = new object();
        /// <summary>
        /// Auto-reset, so each Set releases one wait; GetData signals again when records remain so
        /// later records are not left unnoticed.
        /// </summary>
        readonly AutoResetEvent _dataAvailableEvent = new AutoResetEvent(false);

        protected PtDataReader()
        {
            RequestError = ActualCommsError.NoError;
        }

        public int Count
        {
            get {
                lock ( _key ) {
                    return _data.Count;
                }
            }
        }

        public AutoResetEvent DataAvailableEvent {
            get {
                return _dataAvailableEvent;
            }
        }

        public ActualCommsError RequestError {
            get;
            protected set;
        }

        /// <summary>
        /// NaN means no value is available; AddData leaves the matching record slot untouched in
        /// that case.
        /// </summary>
        public virtual double UppHeatSinkTemperature {
            get {
                return double.NaN;
            }
        }

        public virtual double LppHeatSinkTemperature {
            get {
                return double.NaN;
            }
        }

        public virtual double CirculatorSetTemperature {
            get {
                return double.NaN;
            }
        }

        public virtual double CirculatorTemperature {
            get {
                return double.NaN;
            }
        }

        public void AddData(PtData record)
        {
            CheckParameter.ForNull(record);

            lock ( _key ) {
                // Each temperature overwrites a fixed slot, 7 to 10, only when a derived reader
                // supplies a non-NaN value.
                if ( !double.IsNaN(UppHeatSinkTemperature) ) {
                    record.SetValue(7, UppHeatSinkTemperature);
                }

                if ( !double.IsNaN(LppHeatSinkTemperature) ) {
                    record.SetValue(8, LppHeatSinkTemperature);
                }

                if ( !double.IsNaN(CirculatorSetTemperature) ) {
                    record.SetValue(9, CirculatorSetTemperature);
                }

                if ( !double.IsNaN(CirculatorTemperature) ) {
                    record.SetValue(10, CirculatorTemperature);
                }

                _data.Add(record);

                OnDataChanged();
            }
        }

        /// <summary>
        /// Returns the next data report in the collection and removes it
        /// from the collection.
        /// </summary>
        /// <returns>
        /// A <see cref="PtData"/> object containing the most recent data report
        /// if present otherwise null.
        /// </returns>
        public PtData GetData()
        {
            lock ( _key ) {
                if ( Count > 0 ) {
                    // Takes the oldest record. For example, with A then B queued, this returns A,
                    // Count becomes 1, and the event is set again for B.
                    PtData data = _data[0];
                    _data.RemoveAt(0);
                    if ( Count > 0 ) {
                        OnDataChanged();
                    }

                    return data;
                }
                else {
                    return null;
                }
            }
        }

        public PtData PeekData()
        {
            lock ( _key ) {
                if ( Count > 0 ) {
                    return _data[0];
                }
                else {
                    return null;
                }
            }
        }

        /// <summary>
        /// This method lets us acquire the value being tested against for step
        /// termination for the next report in the sequence.
        /// </summary>
        public double GetStepTerminationValueToTest(int index)
        {
            double terminationValue = double.NaN;

            PtData peekedData = PeekData();

            // An empty queue or a negative index yields NaN, so callers can test for no value yet.
            if ( peekedData != null && index >= 0 ) {
                terminationValue = peekedData.GetValue(index);
            }

            return terminationValue;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void OnDataChanged()
        {
            // Skipped after disposal because the event has been closed by then.
            if ( !_alreadyDisposed ) {
                DataAvailableEvent.Set();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing, and Dispose(false) releases
            // nothing.
            if ( disposing && !_alreadyDisposed ) {
                Stop();
                if ( _dataAvailableEvent != null ) {
                    _dataAvailableEvent.Close();
                }
                _alreadyDisposed = true;
            }
        }

        public abstract ActualCommsError RequestData();

        public virtual void Stop()
        {
        }
    }
}
