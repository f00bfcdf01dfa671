/*
 * Represents an increment humidity segment that carries one float, IncrementHumidity, on top of
 * the shared segment state. The value follows the same path as in the other segments.
 * ReadFromBinary loads it after the base record, and Write emits it under the same entity id as
 * the base fields. Parms and the indexer reach it by the single name "IncrementHumidity", while
 * CopyFrom and Clone duplicate it along with the base state.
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

    public class SAIncrementHumidity : InstrumentItemSegment
   {
    /// <summary>
    /// One 4-byte float beyond the base record, so the record is base.Length + 4 bytes.
    /// </summary>
    private const int _length = sizeof(float);

    public override int Length => base.Length +
              _length;

    public float IncrementHumidity { get; set; }

    public SAIncrementHumidity() : base((uint)Catalog.IN_SAIncrementHumidity)
    {
        Name = nameof(SAIncrementHumidity);
        UserName = "USER." + nameof(SAIncrementHumidity);
    }

    public override List<string> Parms {
        get {
            // A new list per call holding the only name the indexer understands.
            var parms = new List<string>();
            parms.Add("IncrementHumidity");
            return parms;
        }
    }

    public override float this[string index] {
        get {
            // The match is exact and case-sensitive; null or any other key throws
            // ArgumentException naming this segment.
            if (index == "IncrementHumidity") return IncrementHumidity;
            throw new System.ArgumentException($"{Name} unknown parm:{index}");
        }
        set {
            // A failed match throws before anything is assigned, so the current value stays as it
            // was.
            if (index == "IncrementHumidity") IncrementHumidity = value;
            else
                throw new System.ArgumentException($"{Name} unknown parm:{index}");
        }
    }


    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion) {
        base.ReadFromBinary(reader, instrumentVersion);
        // The base must be read first because its bytes come before this float in the record.
        IncrementHumidity = reader.ReadSingle();
    }

    public override EntityId? Write(IWriter writer,
        object context,
        EntityId? entityIdToUse = null,
        Immutable2.Keyword elementKeyword = null)
    {
        // The same id is handed to base.Write so every field lands on one entity.
        var entityId = writer.GetNextEntityId(entityIdToUse);

        base.Write(writer, context, entityId);

        // The value is written under the Fields.Humidity key.
        writer.WriteField(entityId,
            Fields.Humidity,
            IncrementHumidity,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        return entityId;
    }

    public override string ToString()
    {
        // An IncrementHumidity of 5 gives " IncrementHumidity:5"; no base text or units are
        // included.
        return $" IncrementHumidity:{IncrementHumidity}";
    }

    public override object Clone() {
        var result = new SAIncrementHumidity();
        result.CopyFrom(this);
        return result;
    }

    public override void CopyFrom(object o) {
        base.CopyFrom(o);
        CheckParameter.ForNull(o, null);
        // An object of another type gives null here, and ForAsFailure checks that result before
        // the copy.
        var sAIncrementHumidity = o as SAIncrementHumidity;
        CheckParameter.ForAsFailure(sAIncrementHumidity, null);

        IncrementHumidity = sAIncrementHumidity.IncrementHumidity;
    }
   }
}
