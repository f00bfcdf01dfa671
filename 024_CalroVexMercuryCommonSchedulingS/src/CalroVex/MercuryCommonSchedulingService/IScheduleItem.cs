using System;
using System.ComponentModel;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.MercuryCommonSchedulingService
{
    /// <summary>
    /// A scheduled item: what runs (a test sequence file or a weight calibration), when, and
    /// how often.
    /// </summary>
    public interface IScheduleItem : INotifyPropertyChanged, IVeryFastSerializableWithVersioning
    {
        bool Enabled { get; set; }

        ScheduleType Type { get; set; }

        string Name { get; set; }

        string FilePath { get; set; }

        ScheduleFrequencies Frequency { get; set; }

        DateTime EndDate { get; set; }

        DateTime ScheduledDateTime { get; }

        bool HasDateTimeOverlap(IScheduleItem item);
    }
}
