/*
 * Declares what each calibration summary exposes: the conditions it was made under (temperature
 * range, heating rate, pan and gas type), where it came from (instrument serial, date, source
 * tests), the GUIDs of the calibrations it depends on keyed by calibration type, and the
 * instrument response. Read takes a BinaryReader and a log and reports success as a bool, while
 * Write goes through an IWriter and returns an optional EntityId, so the two directions use
 * different serialization APIs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using Immutable2;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.MercuryCommonCalibrationService
{
    /// <summary>
    /// The summary of one calibration: its conditions, source tests, dependencies and the
    /// instrument's response.
    /// </summary>
    public interface ICalibrationSummaryBase : INotifyPropertyChanged, ICloneable, IDisposable
    {
        DateTime Date { get; set; }
        Dictionary<CalibrationTypes, Guid> Dependencies { get; set; }
        string Description { get; set; }
        MercurySourceTwoGasType GasType { get; set; }
        float HeatingRate { get; set; }
        IMercuryCalibrationBinaryReadableWritable InstrumentResponse { get; set; }
        string InstrumentSerial { get; set; }
        bool IsApplied { get; set; }
        float LowerTemp { get; set; }
        string LocalizedType { get; }
        string Name { get; set; }
        MercuryPanTypesEnum PanType { get; set; }
        bool Read(BinaryReader reader, IFastSerializationLog log, object o);
        List<ITest> SourceFiles { get; set; }
        float UpperTemp { get; set; }
        EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null);
    }
}
