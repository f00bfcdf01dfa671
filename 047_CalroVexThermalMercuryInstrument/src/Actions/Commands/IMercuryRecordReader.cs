using System;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    /// <summary>
    /// Class to read a "record" from a segment data file at a time, and emit them as events to which
    /// subscribers can attach.
    /// </summary>
    public interface IMercuryRecordReader
    {
        /// <summary>
        /// Event raised when the we completed reading a Mercury Data Record
        /// </summary>
        event Action<IMercuryRecord> MercuryRecord;

        /// <summary>
        /// Event raised when we complete reading all Segment records in the entire file.
        /// </summary>
        event Action<IMercuryFile> Finished;

        /// <summary>
        /// Event raised when we are ready to start reading records - this is mostly so they can
        /// watch for mean segments to detect MEAN, etc.
        /// </summary>
        event Action<IMercuryFile> Ready;

        /// <summary>
        /// Start reading SRI records
        /// </summary>
        /// <param name="isResume">Tells the start process we're resuming so don't start
        /// automatically what we've already read</param>
        void Start(bool isResume = false);

        /// <summary>
        /// Stop reading records and clean up.
        /// </summary>
        /// <param name="abandonData">Tells the process not to save the data</param>
        void Stop(bool abandonData = false);

        /// <summary>
        /// Toggle that tells the record reader to continue reading indefinitely, even if the
        /// target file records is not updating, this is in in support of the Instrument Control
        /// Panel, to show real time data from a running instrument without overwriting a CPU's
        /// data file.
        /// </summary>
        bool IsReading { get; set; }
    }
}
