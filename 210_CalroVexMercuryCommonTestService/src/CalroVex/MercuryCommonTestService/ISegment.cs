/*
 * Describes one procedure segment as the UI sees it: its name, type, status, timing and the
 * instrument segment behind it, with change notification for binding. A segment can hold nested
 * segments, and it can be cloned and disposed.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryCommonTestService
{
    /// <summary>
    /// One segment of a test's procedure.
    /// </summary>
    public interface ISegment : INotifyPropertyChanged, ICloneable, IDisposable
    {
        bool AdjustableLimits { get; }
        string AsString { get; }
        bool HasErrors { get; }
        IMercurySegment InstrumentItemSegment { get; set; }
        bool IsAvailableToUser { get; set; }
        bool IsInsideRepeat { get; }
        bool IsSelected { get; set; }
        string Name { get; set; }
        TimeSpan RemainingTime { get; }
        ObservableCollection<ISegment> SegmentCollection { get; set; }
        float StartTemperature { get; set; }
        DateTime StartTime { get; set; }
        SegmentStatus Status { get; set; }
        uint SubCommandId { get; set; }
        SegmentType Type { get; set; }
        /// <summary>
        /// Gets and sets string values by string key.
        /// </summary>
        string this[string index] { get; set; }
    }
}
