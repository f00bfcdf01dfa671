/*
 * Holds the settings of one blended gas step segment: three floats stored on top of the shared
 * segment state from InstrumentItemSegment. ReadFromBinary loads them from the binary record, and
 * Write saves them field by field through an IWriter. Parms and the string indexer let callers
 * reach them by name, and CopyFrom copies them, which Clone builds on. Every one of these paths
 * handles the base state first and then the three values in one fixed order: step change, dwell
 * time, final percent.
 */
using System;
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
    public class SABlendedStepGasSegment : InstrumentItemSegment
   {
    /// <summary>
    /// Bytes this segment adds after the base record: three 4-byte floats, so 12.
    /// </summary>
    private const int _length = 3 * sizeof(float);
    public override int Length
    {
        // The record size is the base size plus 12 and must agree with the three ReadSingle calls
        // in ReadFromBinary.
        get => base.Length + _length;
    }
    public float PercentStepChange { get; set; }
    public float DwellTime { get; set; }
    public float FinalPercent { get; set; }

    public override List<string> Parms
    {
        get
        {
            // A new list is built on each call, so a caller that edits it does not change later
            // results; each name is a key the indexer accepts.
            return new List<string>
            {
                "PercentStepChange", "DwellTime", "FinalPercent"
            };
        }
    }

    public override float this[string index]
    {
        get
        {
            // Names are matched exactly and case-sensitively; a null or unknown name falls to
            // default and throws ArgumentException.
            switch (index)
            {
                case "PercentStepChange": return PercentStepChange;
                case "DwellTime": return DwellTime;
                case "FinalPercent": return FinalPercent;
                default: throw new ArgumentException($"SABlendedStepGasSegment unknown parm:{index}");
            }
        }
        set
        {
            // The same three names as the getter; each case assigns and returns at once, so only
            // one property changes per call.
            switch (index)
            {
                case "PercentStepChange": PercentStepChange = value; return;
                case "DwellTime": DwellTime = value; return;
                case "FinalPercent": FinalPercent = value; return;
                default: throw new ArgumentException($"SABlendedStepGasSegment unknown parm:{index}");
            }
        }
    }

    public SABlendedStepGasSegment()
        : base((uint)Catalog.IN_BLENDEDGASSTEP)
    {
        Name = nameof(SABlendedStepGasSegment);
        UserName = Resources.BlendedGasStep;
    }
    public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
    {
        // The base reads its shared part first, which leaves the reader at the first of the three
        // floats; reading them in another order would swap the values.
        base.ReadFromBinary(reader, instrumentVersion);
        PercentStepChange = reader.ReadSingle();
        DwellTime = reader.ReadSingle();
        FinalPercent = reader.ReadSingle();
    }

    public override EntityId? Write(IWriter writer,
        object context,
        EntityId? entityIdToUse = null,
        Immutable2.Keyword elementKeyword = null)
    {
        // Uses entityIdToUse when one is given, otherwise asks the writer for a fresh id; the base
        // fields and the three values below all go under this one id.
        var entityId = writer.GetNextEntityId(entityIdToUse);

        base.Write(writer, context, entityId);

        writer.WriteField(entityId,
            Fields.PercentStepChange,
            PercentStepChange,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        writer.WriteField(entityId,
            Fields.DwellTime,
            DwellTime,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        // FinalPercent is stored under the FinalPercentage field key.
        writer.WriteField(entityId,
            Fields.FinalPercentage,
            FinalPercent,
            TargetFormatFlags.OutputFile | TargetFormatFlags.AutoSave);

        return entityId;
    }

    public override string ToString()
    {
       return $"{Resources.Step} {Resources.Gas4Conc} {PercentStepChange} {Resources.For} {DwellTime} {Resources.min} {Resources.to} {FinalPercent} {Resources.Percent}";
    }
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);

            // A direct cast, so a source of another segment type throws InvalidCastException here
            // and no value is copied.
            var other = (SABlendedStepGasSegment)o;

            PercentStepChange = other.PercentStepChange;
            DwellTime = other.DwellTime;
            FinalPercent = other.FinalPercent;

            return;
        }

        public override object Clone()
        {
            // The constructor sets the catalog id, Name and UserName, then CopyFrom brings over
            // the base state and the three values.
            var result = new SABlendedStepGasSegment();
            result.CopyFrom(this);
            return result;
        }
   }
}
