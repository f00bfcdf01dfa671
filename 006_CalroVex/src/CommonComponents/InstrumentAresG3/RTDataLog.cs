/*
 * Records live instrument samples per channel and turns the active channel into a waveform matrix
 * for the point-data owner. RTDataLogSet keeps one RTDataLogMatrix per channel id and accepts
 * samples only while logging is on. Each sample is timed in seconds from the channel's first
 * sample and appended both to raw lists and to a live ResultsMatrix. The set is then notified, so
 * the owner receives the active channel's matrix. Trigger decides which channel is active.
 * SnapshotOnPause copies that waveform, empties the buffers, files the copy as pending under a
 * point number and tries to attach it to an AresG3Instrument. bufferLock guards the buffers, logOn
 * and trigger, while pendingWaveformLock guards only the pending map.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using ValueStorageType = CalroVex.CommonComponents.General.ValueStorageType;
using ResultsMatrix = CalroVex.CommonComponents.ResultsHandler.ResultsMatrix;
using FromExperiment = CalroVex.CommonComponents.ResultsHandler.FromExperiment;
using ITransactionable = CalroVex.CommonComponents.General.ITransactionable;
using Transaction = CalroVex.CommonComponents.General.Transaction;
using RheologyVariableConstants = CalroVex.CommonComponents.RheologyGeneral.RheologyVariableConstants;
using IInstrumentPointData = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentPointData;
using IInstrument = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument;
using TartVariableConstants = CalroVex.CommonComponents.InstrumentAres.TartVariableConstants;
using TartScalarIds = CalroVex.CommonComponents.InstrumentAres.TartScalarIds;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// The channel set is fixed by the constructor. Values are typed RTDataLogMatrix, so calls
    /// through them reach that class's hiding Add and Flush.
    /// </summary>
    public class RTDataLogSet : Dictionary<Guid, RTDataLogMatrix>, IRTDataLogSet
    {
        private readonly IInstrumentPointData pointDataSynch;
        private int snapshotSequenceCounter;
        /// <summary>
        /// Pending snapshots keyed by point number. This map is guarded by pendingWaveformLock, not
        /// bufferLock.
        /// </summary>
        private readonly Dictionary<int, (ResultsMatrix Matrix, Guid WaveId)> pendingWaveformsByPoint
            = new Dictionary<int, (ResultsMatrix Matrix, Guid WaveId)>();
        private readonly object pendingWaveformLock = new object();

        /// <summary>
        /// Dictionary.Add throws if ids holds a duplicate. Setting LogOn to false goes through the
        /// property, which flushes nothing and skips setMatrix.
        /// </summary>
        public RTDataLogSet(IInstrumentPointData pds, Guid[] ids)
        {
            pointDataSynch = pds;
            LogOn = false;
            foreach (var id in ids)
            {
                Add(id, new RTDataLogMatrix(id, this));
            }
        }

        // Multi-thread safeguard ensures thread-safe buffer management
        private readonly object bufferLock = new object();

        public void Flush()
        {
            lock (bufferLock)
            {
                FlushInternal();
            }
        }

        /// <summary>
        /// The caller must already hold bufferLock. Clears both the raw lists and the live matrix
        /// of every channel.
        /// </summary>
        private void FlushInternal()
        {
            foreach (var item in Values)
            {
                item.Flush();
            }
        }

        // Multi-thread safeguard ensures thread-safe buffer management
        public void AddValue(CalroVex.CommonComponents.General.Scalar s)
        {
            // The sample is dropped silently when logging is off or the id is not a registered
            // channel. The nested Add calls NotifyLiveWaveformUpdate while bufferLock is held; C#
            // locks are re-entrant, so its inner lock does not block.
            lock (bufferLock)
            {
                if (logOn && this.ContainsKey(s.Id))
                {
                    this[s.Id].Add(s.GetDouble());
                }
            }
        }

        // Multi-thread safeguard ensures thread-safe buffer management
        public void AddValue(Guid id, double value)
        {
            lock (bufferLock)
            {
                if (logOn && this.ContainsKey(id))
                {
                    this[id].Add(value);
                }
            }
        }

        bool logOn;
        // Multi-thread safeguard ensures thread-safe buffer management
        public bool LogOn
        {
            get
            {
                lock (bufferLock)
                {
                    return logOn;
                }
            }
            set
            {
                // When logging turns on while the active channel still holds points, the buffers
                // are flushed first, so the new run starts empty. Turning logging off keeps the
                // buffers.
                lock (bufferLock)
                {
                    logOn = value;
                    if (logOn && HasBufferedDataUnlocked())
                    {
                        FlushInternal();
                    }
                }
                if (value)
                {
                    // Runs outside the lock block above; setMatrix takes bufferLock itself.
                    setMatrix();
                }
            }
        }

        /// <summary>
        /// Gives the sink the active channel's live Matrix object, not a copy, so later samples
        /// show up in what the sink holds. this[activeChannelId] throws if that channel was not
        /// among the constructor ids.
        /// </summary>
        private void setMatrix()
        {
            if (pointDataSynch == null)
            {
                return;
            }

            // Multi-thread safeguard ensures thread-safe buffer management
            lock (bufferLock)
            {
                if (TryGetActiveLogChannelUnlocked(out Guid activeChannelId, out Guid waveId))
                {
                    pointDataSynch.SetLastWaveformMatrix(this[activeChannelId].Matrix, waveId);
                }
            }
        }

        /// <summary>
        /// Called after every stored sample. It returns early when there is no sink or logging is
        /// off, and otherwise pushes the same live matrix that setMatrix does.
        /// </summary>
        internal void NotifyLiveWaveformUpdate()
        {
            if (pointDataSynch == null || !logOn)
            {
                return;
            }

            // Multi-thread safeguard ensures thread-safe buffer management
            lock (bufferLock)
            {
                if (TryGetActiveLogChannelUnlocked(out Guid activeChannelId, out Guid waveId))
                {
                    pointDataSynch.SetLastWaveformMatrix(this[activeChannelId].Matrix, waveId);
                }
            }
        }

        /// <summary>
        /// The copy is built before FlushInternal runs, so it survives the flush. If there is no
        /// active channel or no point to copy, nothing is flushed or stored. After the copy is
        /// stored as pending and sent to the sink, an AresG3Instrument sink is asked to attach it.
        /// AttachAllPendingFlowWaveforms then retries every pending point, including this one, and
        /// removes each one that attaches.
        /// </summary>
        public void SnapshotOnPause(int pointNumberOneBased)
        {
            ResultsMatrix matrix;
            Guid waveId;

            // Multi-thread safeguard ensures thread-safe buffer management
            lock (bufferLock)
            {
                if (!TryBuildCurrentWaveformUnlocked(out matrix, out waveId))
                {
                    return;
                }

                // bufferLock is already held, so FlushInternal is called directly.
                FlushInternal();
            }

            int pointKey = ResolvePointKey(pointNumberOneBased);
            lock (pendingWaveformLock)
            {
                pendingWaveformsByPoint[pointKey] = (matrix, waveId);
            }

            pointDataSynch?.SetLastWaveformMatrix(matrix, waveId);

            if (pointDataSynch is AresG3Instrument ares)
            {
                ares.TryAttachFlowWaveformToPoint(pointKey, matrix, waveId);
                AttachAllPendingFlowWaveforms(ares);
            }
        }

        /// <summary>
        /// A positive number is used as given and raises the counter to at least that value; zero
        /// or less takes the next counter value. For example, with the counter at 3, passing 0
        /// gives 4, passing 7 gives 7, and passing 0 again gives 8.
        /// </summary>
        private int ResolvePointKey(int pointNumberOneBased)
        {
            if (pointNumberOneBased > 0)
            {
                snapshotSequenceCounter = Math.Max(snapshotSequenceCounter, pointNumberOneBased);
                return pointNumberOneBased;
            }

            return ++snapshotSequenceCounter;
        }

        /// <summary>
        /// Point numbers of zero or less never match. The stored matrix reference is returned, not
        /// a copy.
        /// </summary>
        public bool TryGetPendingWaveform(int pointNumberOneBased, out ResultsMatrix matrix, out Guid waveId)
        {
            lock (pendingWaveformLock)
            {
                if (pointNumberOneBased > 0 && pendingWaveformsByPoint.TryGetValue(pointNumberOneBased, out var pending))
                {
                    matrix = pending.Matrix;
                    waveId = pending.WaveId;
                    return true;
                }
            }

            matrix = null;
            waveId = Guid.Empty;
            return false;
        }

        public void RemovePendingWaveform(int pointNumberOneBased)
        {
            if (pointNumberOneBased <= 0)
            {
                return;
            }

            lock (pendingWaveformLock)
            {
                pendingWaveformsByPoint.Remove(pointNumberOneBased);
            }
        }

        /// <summary>
        /// The read and the removal take the lock separately, one after the other.
        /// </summary>
        public bool TryTakePendingWaveform(int pointNumberOneBased, out ResultsMatrix matrix, out Guid waveId)
        {
            if (!TryGetPendingWaveform(pointNumberOneBased, out matrix, out waveId))
            {
                return false;
            }

            RemovePendingWaveform(pointNumberOneBased);
            return true;
        }

        /// <summary>
        /// Keys are copied under the lock, so TryAttachFlowWaveformToPoint runs without the lock
        /// held. Removals then never change the map while it is being enumerated.
        /// </summary>
        internal void AttachAllPendingFlowWaveforms(AresG3Instrument ares)
        {
            if (ares == null) return;
            List<int> pointKeys;
            lock (pendingWaveformLock)
            {
                pointKeys = new List<int>(pendingWaveformsByPoint.Keys);
            }
            foreach (int pointKey in pointKeys)
            {
                if (!TryGetPendingWaveform(pointKey, out ResultsMatrix matrix, out Guid waveId))
                    continue;
                if (ares.TryAttachFlowWaveformToPoint(pointKey, matrix, waveId))
                    RemovePendingWaveform(pointKey);
            }
        }

        /// <summary>
        /// Also empties every channel buffer. The counter is reset to 0, so the next automatic
        /// point key is 1.
        /// </summary>
        public void ClearPendingWaveforms()
        {
            lock (pendingWaveformLock)
            {
                pendingWaveformsByPoint.Clear();
            }

            // Multi-thread safeguard ensures thread-safe buffer management
            lock (bufferLock)
            {
                FlushInternal();
            }
            snapshotSequenceCounter = 0;
        }

        /// <summary>
        /// Checks only the active channel's live matrix; with no active channel it reports no data.
        /// </summary>
        private bool HasBufferedDataUnlocked()
        {
            if (!TryGetActiveLogChannelUnlocked(out Guid firstId, out Guid waveId))
            {
                return false;
            }

            return this[firstId].Matrix.PointCount > 0;
        }
        /// <summary>
        /// DataLogOn and DataLogOnTq select the torque channel with the step flow-rate graph.
        /// DataLogOnVel selects the motor velocity channel with the step stress graph. Any other
        /// trigger means no active channel.
        /// </summary>
        private bool TryGetActiveLogChannelUnlocked(out Guid channelId, out Guid waveId)
        {
            switch (trigger)
            {
                case Seq1Semaphore.DataLogOn:
                case Seq1Semaphore.DataLogOnTq:
                    channelId = TartScalarIds.CntrlXducerTorqueMeasG;
                    waveId = AresG3PointDataDefs.PointGraphTypeStepFlowRate;
                    return true;

                case Seq1Semaphore.DataLogOnVel:
                    channelId = MotorControlBase.CntrlMotorCurrVelG;
                    waveId = AresG3PointDataDefs.PointGraphTypeStepStress;
                    return true;

                default:
                    channelId = Guid.Empty;
                    waveId = Guid.Empty;
                    return false;
            }
        }
        /// <summary>
        /// Prefers a clone of the live matrix. Failing that, it rebuilds one from the raw lists
        /// with a scale of -1.0, which flips each value's sign. Fewer than two raw samples give a
        /// matrix with no points, so the method returns false.
        /// </summary>
        private bool TryBuildCurrentWaveformUnlocked(out ResultsMatrix matrix, out Guid waveId)
        {
            matrix = null;
            waveId = Guid.Empty;

            if (!TryGetActiveLogChannelUnlocked(out Guid activeChannelId, out waveId))
            {
                return false;
            }

            RTDataLogMatrix log = this[activeChannelId];
            if (log.Matrix.PointCount > 0)
            {
                matrix = (ResultsMatrix)log.Matrix.Clone();
            }
            else
            {
                matrix = log.BuildMatrix(-1.0);
            }

            return matrix != null && matrix.PointCount > 0;
        }

        private Seq1Semaphore trigger;
        // Multi-thread safeguard ensures thread-safe buffer management
        public Seq1Semaphore Trigger
        {
            get
            {
                lock (bufferLock)
                {
                    return trigger;
                }
            }
            set
            {
                lock (bufferLock)
                {
                    trigger = value;
                }
            }
        }
    }

    /// <summary>
    /// Raw samples: x holds seconds since the channel's first sample, and fx holds the values at
    /// the same indices.
    /// </summary>
    public class RTDataLog
    {
        protected readonly List<double> fx;
        protected readonly List<double> x;
        readonly Guid id;
        public RTDataLog(Guid id)
        {
            this.id = id;
            x = new List<double>();
            fx = new List<double>();
        }

        public void Flush()
        {
            x.Clear();
            fx.Clear();
        }
        DateTime dtStart;
        /// <summary>
        /// The first sample after a flush gets time 0 and sets dtStart; later samples get the
        /// wall-clock seconds since then. Samples taken at t0 and t0 + 0.5 s give x = 0 and 0.5.
        /// </summary>
        public void Add(double y)
        {
            double xn = 0;

            if (x.Count == 0)
            {
                dtStart = DateTime.Now;
            }
            else
            {
                xn = (DateTime.Now - dtStart).TotalSeconds;
            }

            x.Add(xn);
            fx.Add(y);
        }

        /// <summary>
        /// tn is one less than the sample count. The loop fills indices 0 to tn-1 from the first tn
        /// samples, so the last sample is not copied. For example, four samples give values from
        /// samples 0, 1 and 2. With zero or one sample, the matrix has the two variables but no
        /// values.
        /// </summary>
        public ResultsMatrix BuildMatrix(double scaleFactor)
        {
            var m = new ResultsMatrix();
            m.AddVariable(RheologyVariableConstants.ProcedureMeasurementTime, ValueStorageType.Double);
            m.AddVariable(id, ValueStorageType.Double);

            var tn = x.Count - 1;
            if (x.Count > 1)
            {
                m.AddPoint(tn);
                for (int i = 0; i < tn; i++)
                {
                    m.SetValue(0, i, x[i], FromExperiment.Yes);
                    m.SetValue(1, i, scaleFactor * fx[i], FromExperiment.Yes);
                }
            }
            return m;
        }
    }

    /// <summary>
    /// Keeps the raw lists and a live matrix in step, so matrix row n always holds raw sample n.
    /// ScaleFactor is applied when a row is written, so changing it affects only later rows.
    /// </summary>
    public class RTDataLogMatrix : RTDataLog
    {
        public double ScaleFactor { get; set; }
        public ResultsMatrix Matrix { get; }
        private readonly RTDataLogSet owner;

        public RTDataLogMatrix(Guid id, RTDataLogSet logSet) : base(id)
        {
            owner = logSet;
            ScaleFactor = 1.0;
            Matrix = new ResultsMatrix();
            Matrix.AddVariable(RheologyVariableConstants.ProcedureMeasurementTime, ValueStorageType.Double);
            Matrix.AddVariable(id, ValueStorageType.Double);
        }

        /// <summary>
        /// This hides the base Add with new, so a call through an RTDataLog-typed reference updates
        /// only the raw lists. pointNo is the count before the new row, which equals the new
        /// sample's index only while the matrix and lists are flushed together. The owner is
        /// notified after the transaction block ends.
        /// </summary>
        public new void Add(double y)
        {
            base.Add(y);
            using (Transaction.On(Matrix))
            {
                var pointNo = Matrix.PointCount;
                Matrix.AddPoint();
                Matrix.SetValue(0, pointNo, x[pointNo], FromExperiment.Yes);
                Matrix.SetValue(1, pointNo, ScaleFactor * fx[pointNo], FromExperiment.Yes);
            }

            owner?.NotifyLiveWaveformUpdate();
        }

        /// <summary>
        /// Also hides its base method. Clearing the lists and the matrix together keeps their
        /// indices aligned for Add.
        /// </summary>
        public new void Flush()
        {
            base.Flush();
            Matrix.RemoveAllPoints();
        }
    }
}
