/*
 * Represents a ramp balance flow segment with two floats, FlowRampRate and FinalFlow, on top of
 * the shared segment state. ReadFromBinary loads the two values after the base record, and Write
 * saves them under one entity id. Parms and the indexer expose them by name. CopyFrom and Clone
 * duplicate them after the base state. ToString builds a readable line that combines the base
 * text, the two values and their units.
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

    public class SARampBalanceFlow : InstrumentItemSegment
   {
    /// <summary>
    /// Two 4-byte floats, FlowRampRate then FinalFlow: 8 bytes added to the base size.
    /// </summary>
    private const int _length = 2 * sizeof(float);

    public override int Length => base.Length +
              _length;

    public SARampBalanceFlow() : base((uint)Catalog.IN_SARampBalanceFlow)
    {
        Name = nameof(SARampBalanceFlow);
        UserName = "USER." + nameof(SARampBalanceFlow);
    }

    public override List<string> Parms {
        get {
            // Returns a new list each call, listing the names in record order.
            return new List<string> {
                "FlowRampRate", "FinalFlow"
            };
        }
    }

    public override float this[string index] {
        get {
            // A string switch that is case-sensitive; unknown or null names throw
            // ArgumentException with Name in the message.
            switch (index) {
                case "FlowRampRate": return FlowRampRate;
                case "FinalFlow": return FinalFlow;
                default: throw new System.ArgumentException($"{Name} unknown parm:{index}");
            }
        }
        set {
            // Only the matched property changes; the default case throws before any assignment.
            switch (index) {
                case "FlowRampRate": FlowRampRate = value; break;
                case "FinalFlow": FinalFlow = value; break;
                default: throw new System.ArgumentException($"{Name} unknown parm:{index}");
            }
        }
    }


    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
        // Base bytes come first, then the two floats in the order FlowRampRate, FinalFlow;
        // swapping the reads would swap the values.
        base.ReadFromBinary(reader, instrumentVersion);
        FlowRampRate = reader.ReadSingle();
        FinalFlow = reader.ReadSingle();
    }


    public float FlowRampRate { get; set; }

    public float FinalFlow { get; set; }

    public override EntityId? Write(IWriter writer,
        object context,
        EntityId? entityIdToUse = null,
        Immutable2.Keyword elementKeyword = null)
    {
        // Uses the supplied id if any, otherwise the next one from the writer; the base fields are
        // written under it too.
        var entityId = writer.GetNextEntityId(entityIdToUse);

        base.Write(writer, context, entityId);

        writer.WriteField(entityId,
            Fields.FlowRampRate,
            FlowRampRate,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        writer.WriteField(entityId,
            Fields.FinalFlow,
            FinalFlow,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        return entityId;
    }

    public override string ToString()
    {
        string baseString = base.ToString();
        // For base text B, a rate of 2 and a final flow of 50 this gives "(B) UserName 2 <ml_min2
        // text> to 50 ml/min"; the last unit is a literal, not a resource.
        return $"({baseString}) {UserName} {FlowRampRate} {Resources.ml_min2} {Resources.to} {FinalFlow} ml/min";
    }

    public override object Clone() {
        // A new instance is created and then filled from this one by CopyFrom.
        var result = new SARampBalanceFlow();
        result.CopyFrom(this);
        return result;
    }

    public override void CopyFrom(object o) {
        base.CopyFrom(o);
        CheckParameter.ForNull(o, null);
        // A source of a different type becomes null here, and ForAsFailure checks it before the
        // two values are read.
        var sARampBalanceFlow = o as SARampBalanceFlow;
        CheckParameter.ForAsFailure(sARampBalanceFlow, null);

        FlowRampRate = sARampBalanceFlow.FlowRampRate;
        FinalFlow = sARampBalanceFlow.FinalFlow;
    }
   }
}
