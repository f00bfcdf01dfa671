/*
 * Represents a ramp humidity segment holding two floats, HumidityRate and FinalHumidity, on top of
 * the shared segment state. The same ordered pair is read from the binary record after the base
 * part and written through an IWriter under one entity id. Parms and the indexer expose the pair
 * by name, and CopyFrom and Clone copy it after the base state. ToString formats the values with
 * percent-per-minute and percent units taken from Resources.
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

    public class SARampHumidity : InstrumentItemSegment
   {
    /// <summary>
    /// Two 4-byte floats, so 8 bytes are added to base.Length.
    /// </summary>
    private const int _length = 2 * sizeof(float);

    public override int Length => base.Length +
              _length;

    public SARampHumidity() : base((uint)Catalog.IN_SARampHumidity)
    {
        Name = nameof(SARampHumidity);
        UserName = "USER." + nameof(SARampHumidity);
    }

    public override List<string> Parms {
        get {
            // A fresh list per call in the order HumidityRate, FinalHumidity, the same order used
            // by the binary read and the writer.
            return new List<string> {
                "HumidityRate", "FinalHumidity"
            };
        }
    }

    public override float this[string index] {
        get {
            // The match is exact and case-sensitive; null or any other key ends in
            // ArgumentException.
            switch (index) {
                case "HumidityRate": return HumidityRate;
                case "FinalHumidity": return FinalHumidity;
                default: throw new System.ArgumentException($"{Name} unknown parm:{index}");
            }
        }
        set {
            // A bad key throws in default before any property is touched.
            switch (index) {
                case "HumidityRate": HumidityRate = value; break;
                case "FinalHumidity": FinalHumidity = value; break;
                default: throw new System.ArgumentException($"{Name} unknown parm:{index}");
            }
        }
    }


    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
        // The base record is consumed first, which positions the reader at HumidityRate, then
        // FinalHumidity.
        base.ReadFromBinary(reader, instrumentVersion);
        HumidityRate = reader.ReadSingle();
        FinalHumidity = reader.ReadSingle();
    }


    public float HumidityRate { get; set; }

    public float FinalHumidity { get; set; }

    public override EntityId? Write(IWriter writer,
        object context,
        EntityId? entityIdToUse = null,
        Immutable2.Keyword elementKeyword = null)
    {
        // Takes entityIdToUse if present, otherwise a new id; base.Write and both fields below
        // share it.
        var entityId = writer.GetNextEntityId(entityIdToUse);

        base.Write(writer, context, entityId);

        writer.WriteField(entityId,
            Fields.HumidityRate,
            HumidityRate,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        writer.WriteField(entityId,
            Fields.FinalHumidity,
            FinalHumidity,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        return entityId;
    }

    public override string ToString()
    {
        string baseString = base.ToString();
        // For base text B, a rate of 5 and a final value of 80 this gives "(B) UserName 5 %/minute
        // to 80 %", using the Resources strings for percent, minute and to.
        return $"({baseString}) {UserName} {HumidityRate} {Resources.Percent}/{Resources.minute} {Resources.to} {FinalHumidity} {Resources.Percent}";
    }

    public override object Clone() {
        // Built through CopyFrom, so Clone and CopyFrom copy exactly the same state.
        var result = new SARampHumidity();
        result.CopyFrom(this);
        return result;
    }

    public override void CopyFrom(object o) {
        base.CopyFrom(o);
        CheckParameter.ForNull(o, null);
        // The as cast gives null for another type; ForAsFailure checks that result before the
        // values are copied.
        var sARampHumidity = o as SARampHumidity;
        CheckParameter.ForAsFailure(sARampHumidity, null);

        HumidityRate = sARampHumidity.HumidityRate;
        FinalHumidity = sARampHumidity.FinalHumidity;
    }
   }
}
