/*
 * Represents a step humidity segment with an abort condition. It carries five floats, three for
 * the step and its target plus a weight-change threshold and a duration, on top of the shared
 * segment state. The five values go through every path in one fixed order. ReadFromBinary loads
 * them after the base record, and Write emits them under one entity id. Parms and the indexer
 * expose them by name, and CopyFrom and Clone duplicate them with the base state. The step, time
 * and final humidity part matches SAStepHumidity in order and field keys, and the two
 * weight-change values come after it.
 */
using System.Collections.Generic;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Segments
{

    public class SAStepHumidityAbort : InstrumentItemSegment
   {
    /// <summary>
    /// Five 4-byte floats, so 20 bytes are added to the base record size.
    /// </summary>
    private const int _length = 5 * sizeof(float);

    public override int Length => base.Length +
              _length;

    public float HumidityStep { get; set; }
    public float Time { get; set; }
    public float FinalHumidity { get; set; }
    public float ThresholdWeightChange { get; set; }
    public float DurationWeightChange { get; set; }

    public override List<string> Parms {
        get {
            // A new list each call; the order matches the binary read and the writer.
            return new List<string> {
                "HumidityStep", "Time", "FinalHumidity", "ThresholdWeightChange", "DurationWeightChange"
            };
        }
    }

    public override float this[string index] {
        get {
            // A case-sensitive string switch; null or a name outside these five throws
            // ArgumentException.
            switch (index) {
                case "HumidityStep": return HumidityStep;
                case "Time": return Time;
                case "FinalHumidity": return FinalHumidity;
                case "ThresholdWeightChange": return ThresholdWeightChange;
                case "DurationWeightChange": return DurationWeightChange;
                default: throw new System.ArgumentException($"SAStepHumidityAbort unknown parm:{index}");
            }
        }
        set {
            // Each case changes one property only; an unknown key throws before any assignment.
            switch (index) {
                case "HumidityStep": HumidityStep = value; break;
                case "Time": Time = value; break;
                case "FinalHumidity": FinalHumidity = value; break;
                case "ThresholdWeightChange": ThresholdWeightChange = value; break;
                case "DurationWeightChange": DurationWeightChange = value; break;
                default: throw new System.ArgumentException($"SAStepHumidityAbort unknown parm:{index}");
            }
        }
    }


    public SAStepHumidityAbort() : base((uint)Catalog.IN_SAStepHumidityAbort)
    {
        Name = nameof(SAStepHumidityAbort);
        UserName = "USER." + nameof(SAStepHumidityAbort);
    }




    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
        // After the base part, the five floats are read in record order; the 20 bytes read match
        // _length, and any change to the order or count must be mirrored in Length.
        base.ReadFromBinary(reader, instrumentVersion);
        HumidityStep = reader.ReadSingle();
        Time = reader.ReadSingle();
        FinalHumidity = reader.ReadSingle();
        ThresholdWeightChange = reader.ReadSingle();
        DurationWeightChange = reader.ReadSingle();
    }


    public override EntityId? Write(IWriter writer,
        object context,
        EntityId? entityIdToUse = null,
        Immutable2.Keyword elementKeyword = null)
    {
        // Reuses entityIdToUse if supplied, otherwise takes the next id; base.Write and all five
        // fields share it.
        var entityId = writer.GetNextEntityId(entityIdToUse);

        base.Write(writer, context, entityId);

        writer.WriteField(entityId,
            Fields.HumidityStep,
            HumidityStep,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        writer.WriteField(entityId,
            Fields.Time,
            Time,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        writer.WriteField(entityId,
            Fields.FinalHumidity,
            FinalHumidity,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        // The two weight-change values are written last, after the same three fields that
        // SAStepHumidity writes.
        writer.WriteField(entityId,
            Fields.ThresholdWeightChange,
            ThresholdWeightChange,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        writer.WriteField(entityId,
            Fields.DurationWeightChange,
            DurationWeightChange,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        return entityId;
    }

    public override string ToString()
    {
        // All five values are separated by spaces with no units: 10, 30, 90, 0.5 and 5 give
        // "UserName 10 30 90 0.5 5".
        return $"{UserName} {HumidityStep} {Time} {FinalHumidity} {ThresholdWeightChange} {DurationWeightChange}";
    }
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            // A source of another type gives null, which ForAsFailure checks before any of the
            // five values is copied.
            var sAStepHumidityAbort = o as SAStepHumidityAbort;
            CheckParameter.ForAsFailure(sAStepHumidityAbort, null);

        HumidityStep = sAStepHumidityAbort.HumidityStep;
        Time = sAStepHumidityAbort.Time;
        FinalHumidity = sAStepHumidityAbort.FinalHumidity;
        ThresholdWeightChange = sAStepHumidityAbort.ThresholdWeightChange;
        DurationWeightChange = sAStepHumidityAbort.DurationWeightChange;
        }

        public override object Clone()
        {
            // A fresh instance is filled from this one by CopyFrom, so the clone and the source
            // hold the same five values.
            var result = new SAStepHumidityAbort();
            result.CopyFrom(this);
            return result;
        }
   }
}
