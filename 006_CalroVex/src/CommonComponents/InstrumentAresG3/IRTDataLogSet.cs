/*
 * Declares a dictionary of real-time data log matrices keyed by Guid, with methods to add samples
 * as a Scalar or as an id and value, flush, switch logging, hold a Seq1Semaphore trigger and keep
 * pending waveforms per point.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Dictionary of set info
    /// </summary>
    public interface IRTDataLogSet : IDictionary<Guid,RTDataLogMatrix>
    {
        void Flush();
        void AddValue(Scalar s);
        void AddValue(Guid id, double x);
        bool LogOn { get; set; }
        Seq1Semaphore Trigger { get; set; }
        /// <summary>
        /// Every pending-waveform method identifies its point by a number that starts at one.
        /// </summary>
        void SnapshotOnPause(int pointNumberOneBased);
        bool TryGetPendingWaveform(int pointNumberOneBased,
            out CalroVex.CommonComponents.ResultsHandler.ResultsMatrix matrix, out Guid waveId);
        bool TryTakePendingWaveform(int pointNumberOneBased,
            out CalroVex.CommonComponents.ResultsHandler.ResultsMatrix matrix, out Guid waveId);
        void RemovePendingWaveform(int pointNumberOneBased);
        void ClearPendingWaveforms();
    }
}
