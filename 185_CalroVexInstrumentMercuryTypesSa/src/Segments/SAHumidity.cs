/*
 * Represents a humidity segment carrying a single float, Humidity, on top of the shared segment
 * state. ReadFromBinary reads the one value after the base record, and Write stores it under the
 * entity id that the base fields also use. Parms and the indexer expose it under the one name
 * "Humidity". CopyFrom and Clone duplicate it together with the base state.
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

    public class SAHumidity : InstrumentItemSegment
   {
    /// <summary>
    /// One 4-byte float, so the record grows by 4 bytes over the base.
    /// </summary>
    private const int _length = sizeof(float);

    public override int Length => base.Length +
              _length;

    public float Humidity { get; set; }

    public SAHumidity() : base((uint)Catalog.IN_SAHumidity)
    {
        Name = nameof(SAHumidity);
        UserName = "USER." + nameof(SAHumidity);
    }

    public override List<string> Parms {
        get {
            // Builds a new one-item list each time, so callers may modify it freely.
            var parms = new List<string>();
            parms.Add("Humidity");
            return parms;
        }
    }

    public override float this[string index] {
        get {
            // Only the exact, case-sensitive name "Humidity" is accepted; null or anything else
            // falls through to the throw.
            if (index == "Humidity") return Humidity;
            throw new System.ArgumentException($"{Name} unknown parm:{index}");
        }
        set {
            // An unknown name in the setter also throws, and in that case Humidity is left
            // unchanged.
            if (index == "Humidity") Humidity = value;
            else
                throw new System.ArgumentException($"{Name} unknown parm:{index}");
        }
    }


    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion) {
        base.ReadFromBinary(reader, instrumentVersion);
        // Read after the base part, which must consume exactly base.Length bytes for this value to
        // line up.
        Humidity = reader.ReadSingle();
    }

    public override EntityId? Write(IWriter writer,
        object context,
        EntityId? entityIdToUse = null,
        Immutable2.Keyword elementKeyword = null)
    {
        // Reuses entityIdToUse when supplied, otherwise gets the next id from the writer.
        var entityId = writer.GetNextEntityId(entityIdToUse);

        base.Write(writer, context, entityId);

        writer.WriteField(entityId,
            Fields.Humidity,
            Humidity,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        return entityId;
    }

    public override string ToString()
    {
        // A Humidity of 55 gives " Humidity:55", with a leading space and no base text.
        return $" Humidity:{Humidity}";
    }

    public override object Clone() {
        var result = new SAHumidity();
        result.CopyFrom(this);
        return result;
    }

    public override void CopyFrom(object o) {
        base.CopyFrom(o);
        CheckParameter.ForNull(o, null);
        // The as cast yields null for another type, which ForAsFailure checks before the value is
        // copied.
        var sAHumidity = o as SAHumidity;
        CheckParameter.ForAsFailure(sAHumidity, null);

        Humidity = sAHumidity.Humidity;
    }
   }
}
