/*
 * Represents a dry sample segment with two float settings, Temperature and Time, on top of the
 * shared segment state. The same two values travel through every path in the same order.
 * ReadFromBinary loads them from the binary record, Write saves them under one entity id, and
 * Parms and the indexer expose them by name. CopyFrom and Clone duplicate them after the base
 * state has been copied.
 */
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTypesSa.Segments
{

    public class SADrySample : InstrumentItemSegment
   {
    /// <summary>
    /// Two 4-byte floats, Temperature then Time, so 8 bytes beyond the base record.
    /// </summary>
    private const int _length = 2 * sizeof(float);

    public override int Length => base.Length +
              _length;

    public SADrySample() : base((uint)Catalog.IN_SADrySample)
    {
        Name = nameof(SADrySample);
        UserName = "USER." + nameof(SADrySample);
    }

    public override List<string> Parms {
        get {
            // A fresh list on each call, in the same order the values are read and written.
            return new List<string> {
                "Temperature", "Time"
            };
        }
    }

    public override float this[string index] {
        get {
            // A case-sensitive match; null or any other name throws ArgumentException with the
            // segment Name in the message.
            switch (index) {
                case "Temperature": return Temperature;
                case "Time": return Time;
                default: throw new System.ArgumentException($"{Name} unknown parm:{index}");
            }
        }
        set {
            switch (index) {
                case "Temperature": Temperature = value; break;
                case "Time": Time = value; break;
                default: throw new System.ArgumentException($"{Name} unknown parm:{index}");
            }
        }
    }


    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
        // The base part comes first in the record, so the two floats must be read after it and in
        // this order.
        base.ReadFromBinary(reader, instrumentVersion);
        Temperature = reader.ReadSingle();
        Time = reader.ReadSingle();
    }


    public float Temperature { get; set; }

    public float Time { get; set; }

    public override EntityId? Write(IWriter writer,
        object context,
        EntityId? entityIdToUse = null,
        Immutable2.Keyword elementKeyword = null)
    {
        // The id passed in is used if present, else a new one is taken; base and segment fields
        // share it.
        var entityId = writer.GetNextEntityId(entityIdToUse);

        base.Write(writer, context, entityId);

        writer.WriteField(entityId,
            Fields.TemperatureSingle,
            Temperature,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        writer.WriteField(entityId,
            Fields.Time,
            Time,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        return entityId;
    }

    public override string ToString()
    {
        string baseString = base.ToString();
        // For base text B, Temperature 40 and Time 10 this yields "(B) UserName 40 C to 10 min",
        // with the unit words taken from Resources.
        return $"({baseString}) {UserName} {Temperature} {Resources.C} {Resources.to} {Time} {Resources.min}";
    }

    public override object Clone() {
        // Copies through CopyFrom, so base state and both values come from this instance.
        var result = new SADrySample();
        result.CopyFrom(this);
        return result;
    }

    public override void CopyFrom(object o) {
        base.CopyFrom(o);
        CheckParameter.ForNull(o, null);
        // The as cast gives null for an object of another type, and ForAsFailure checks that
        // result before any value is read from it.
        var sADrySample = o as SADrySample;
        CheckParameter.ForAsFailure(sADrySample, null);

        Temperature = sADrySample.Temperature;
        Time = sADrySample.Time;
    }
   }
}
