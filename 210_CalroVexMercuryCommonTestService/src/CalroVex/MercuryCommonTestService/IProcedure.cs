/*
 * Declares the contract for a test procedure that raises property-change notifications and is
 * disposable, exposing its segments, temperature bounds, validity, status and timing, plus
 * operations to copy, validate and re-evaluate statuses.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using System;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// A test's procedure: its segments, type and status.
    /// </summary>
    public interface IProcedure : INotifyPropertyChanged, IDisposable
    {
        void ApplyPostTestSegmentStatuses();
        void ClearSegments();
        /// <summary>
        /// Clone returns object and CopyFrom accepts object, so callers must cast.
        /// </summary>
        object Clone();
        void CopyFrom(object o);
        ICommand DeleteSegmentsCommand { get; }
        void ForceRemainingTimeRefresh();
        float GetHighestTempValue();
        float GetLowestTempValue();
        string InvalidText { get; }
        bool IsValid { get; }
        double MaxValue { get; set; }
        double MinValue { get; set; }
        MercuryProcedureType ProcedureType { get; set; }
        void ReEvaluateStatuses();
        TimeSpan RemainingTime { get; }
        /// <summary>
        /// Get-only, so callers cannot replace the collection but can add or remove segments, which
        /// raises change notifications.
        /// </summary>
        ObservableCollection<ISegment> Segments { get; }
        bool SegmentsAreValid { get; }
        KeyValuePair<int, string>[] Signals { get; set; }
        DateTime StartTime { get; }
        string TemperatureUnits { get; }
        MercuryTestStatus TestStatus { get; set; }
        /// <summary>
        /// Calling Validate() without an argument passes false for justSegments.
        /// </summary>
        void Validate(bool justSegments = false);
        bool ValidateEnabled { get; set; }
    }
}
