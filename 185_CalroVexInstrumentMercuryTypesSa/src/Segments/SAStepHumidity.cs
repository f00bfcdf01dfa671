/*
 * Represents a step humidity segment with three floats, HumidityStep, Time and FinalHumidity, on
 * top of the shared segment state. All paths keep the same order. ReadFromBinary loads the three
 * values after the base record, Write stores them under one entity id, and Parms and the indexer
 * reach them by name. CopyFrom copies the base state and then the three values, and Clone builds a
 * new instance and fills it through CopyFrom.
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

    public class SAStepHumidity : InstrumentItemSegment
   {
    /// <summary>
    /// Three 4-byte floats, so the record is base.Length + 12 bytes.
    /// </summary>
    private const int _length = 3 * sizeof(float);

    public override int Length => base.Length +
              _length;

    public float HumidityStep { get; set; }
    public float Time { get; set; }
    public float FinalHumidity { get; set; }

    public override List<string> Parms {
        get {
            // A new list per call, in the same order the values sit in the record.
            return new List<string> {
                "HumidityStep", "Time", "FinalHumidity"
            };
        }
    }

    public override float this[string index] {
        get {
            // Keys are case-sensitive; null or an unknown key throws ArgumentException naming this
            // segment type.
            switch (index) {
                case "HumidityStep": return HumidityStep;
                case "Time": return Time;
                case "FinalHumidity": return FinalHumidity;
                default: throw new System.ArgumentException($"SAStepHumidity unknown parm:{index}");
            }
        }
        set {
            switch (index) {
                // Each case sets one property and leaves the others unchanged; default throws
                // without assigning.
                case "HumidityStep": HumidityStep = value; break;
                case "Time": Time = value; break;
                case "FinalHumidity": FinalHumidity = value; break;
                default: throw new System.ArgumentException($"SAStepHumidity unknown parm:{index}");
            }
        }
    }


    public SAStepHumidity() : base((uint)Catalog.IN_SAStepHumidity)
    {
        Name = nameof(SAStepHumidity);
        UserName = "USER." + nameof(SAStepHumidity);
    }




    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
        // The base part is read first; the three floats follow in record order, and the 12 bytes
        // they take match _length.
        base.ReadFromBinary(reader, instrumentVersion);
        HumidityStep = reader.ReadSingle();
        Time = reader.ReadSingle();
        FinalHumidity = reader.ReadSingle();
    }


    public override EntityId? Write(IWriter writer,
        object context,
        EntityId? entityIdToUse = null,
        Immutable2.Keyword elementKeyword = null)
    {
        // The supplied id is reused when given, otherwise the writer hands out the next one.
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

        return entityId;
    }

    public override string ToString()
    {
        // Values only, with no units: a step of 10, time 30 and final 90 give "UserName 10 30 90".
        return $"{UserName} {HumidityStep} {Time} {FinalHumidity}";
    }
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            // The as cast yields null for any other type; ForAsFailure checks this before the
            // fields are copied.
            var sAStepHumidity = o as SAStepHumidity;
            CheckParameter.ForAsFailure(sAStepHumidity, null);

        HumidityStep = sAStepHumidity.HumidityStep;
        Time = sAStepHumidity.Time;
        FinalHumidity = sAStepHumidity.FinalHumidity;
        }

        public override object Clone()
        {
            // The constructor supplies the catalog id and names, then CopyFrom overwrites the base
            // state and the three values from this instance.
            var result = new SAStepHumidity();
            result.CopyFrom(this);
            return result;
        }
   }
}
