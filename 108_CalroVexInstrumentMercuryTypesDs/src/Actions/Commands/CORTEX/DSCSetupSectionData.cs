/*
 * Holds the DSC procedure setup parameters (procedure id, load and unload temperature limits,
 * sample and reference sizes, pan masses, pan numbers and pan options) and moves them between a
 * binary instrument stream, an IWriter entity and a string-keyed float view. ReadFromBinary and
 * Write keep the same field order, and both gate the discard-pan flag on version 2 and the
 * cooler-readiness override on version 11, so older formats neither read nor write those fields.
 * The Parms list and the indexer work together: Parms names every key the indexer accepts, and the
 * indexer turns whole-number, boolean and enum values to and from float. Clone builds a fresh
 * object and fills it through CopyFrom, which also copies the members the indexer does not expose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Guid = System.Guid;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.Common.General;
using CalroVex.Common.RenmeDor;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    public class DSCSetupSectionData : SetupSectionData, IInstrumentItemWritableAndBinaryWritable
    {
        /// <summary>
        /// Fixed byte length this class adds to the base length; being virtual, a derived section
        /// can report a different size, and Write uses this value as the legacy length word.
        /// </summary>
        protected virtual uint _length
        {
            get { return 76; }
        }

        public DSCSetupSectionData()
            : base()
        {
            // Every new section gets its own random procedure id; Clone and CopyFrom then
            // overwrite it with the source's id.
            ProcedureID = Guid.NewGuid();

            MinLoadTemperature = 40f;
            MaxLoadTemperature = 40f;
            MinUnloadTemperature = 40f;
            MaxUnloadTemperature = 40f;

            DiscardPanEndOfTest = false;

            MercuryPanType = MercuryPanTypesEnum.Alumina90ul;
        }

        /// <summary>
        /// Total length of instrument command binary when written.
        /// </summary>
        public override int Length
        {
            // The base item's length plus this section's fixed length, so with _length at 76 the
            // total is always 76 more than base.Length.
            get { return base.Length + (int)_length; }
        }

        public Guid ProcedureID { get; set; }
        public float MinLoadTemperature { get; set; }
        public float MaxLoadTemperature { get; set; }
        public float MinUnloadTemperature { get; set; }
        public float MaxUnloadTemperature { get; set; }
        public bool DiscardPanEndOfTest { get; set; }
        public DSCCmdSetProcedureAction.CoolerEndOfRun FillCoolerAtEndOfRun { get; set; } //option - do not fill, fill
        public float SampleSize { get; set; }
        public float ReferenceSize { get; set; }
        public float SamplePanMass { get; set; }
        public float ReferencePanMass { get; set; }
        public uint SamplePanNumberToLoad { get; set; }
        public uint ReferencePanNumberToLoad { get; set; }
        public MercuryPanTypesEnum MercuryPanType { get; set; }
        public DSCCmdSetProcedureAction.EnablePanMass EnablePanType { get; set; } //ON, OFF
        public OverrideCoolerReadinessEnum OverrideCoolerReadiness { get; set; } //introduced in v011.

        /// <summary>
        /// Gets the list of parameters for this setup section data.
        /// </summary>
        public override List<string> Parms
        {
            // Names the same 13 keys the indexer handles; ProcedureID, FillCoolerAtEndOfRun and
            // EnablePanType are not among them, so they can be reached only through their
            // properties.
            get
            {
                return (new List<string>()
			    {
                    "MaxLoadTemperature",
                    "MaxUnloadTemperature",
                    "MinLoadTemperature",
                    "MinUnloadTemperature",
                    "ReferencePanMass",
                    "ReferenceSize",
                    "ReferencePanNumberToLoad",
                    "SampleSize",
                    "SamplePanMass",
                    "SamplePanNumberToLoad",
                    "MercuryPanType",
                    "DiscardPanEndOfTest",
                    "OverrideCoolerReadiness"
			    });
            }
        }

        /// <summary>
        /// Reads the parameter value of the given name.
        /// Modifies the parameter value of the given name.
        /// </summary>
        /// <param name="parmName"></param>
        /// <returns></returns>
        public override float this[string index]
        {
            // Unsigned, boolean and enum members come back as floats; for example a pan type
            // stored as enum value 2 returns 2f, and DiscardPanEndOfTest returns 1f or 0f.
            get
            {
                switch (index)
                {
                    case "MinLoadTemperature":
                        return MinLoadTemperature;
                    case "MaxLoadTemperature":
                        return MaxLoadTemperature;
                    case "MinUnloadTemperature":
                        return MinUnloadTemperature;
                    case "MaxUnloadTemperature":
                        return MaxUnloadTemperature;
                    case "ReferencePanMass":
                        return ReferencePanMass;
                    case "ReferenceSize":
                        return ReferenceSize;
                    case "ReferencePanNumberToLoad":
                        return ReferencePanNumberToLoad;
                    case "SampleSize":
                        return SampleSize;
                    case "SamplePanMass":
                        return SamplePanMass;
                    case "SamplePanNumberToLoad":
                        return SamplePanNumberToLoad;
                    case "MercuryPanType":
                        return (int)MercuryPanType;
                    case "DiscardPanEndOfTest":
                        return (this.DiscardPanEndOfTest == true ? 1 : 0);
                    case "OverrideCoolerReadiness":
                        return (float)OverrideCoolerReadiness;

                    default:
                        // Any name not handled above, including one that differs only in letter
                        // case, throws instead of returning a default value.
                        throw new ArgumentException(string.Format("DSCSetupSectionData unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "MinLoadTemperature":
                        MinLoadTemperature = value;
                        break;
                    case "MaxLoadTemperature":
                        MaxLoadTemperature = value;
                        break;
                    case "MinUnloadTemperature":
                        MinUnloadTemperature = value;
                        break;
                    case "MaxUnloadTemperature":
                        MaxUnloadTemperature = value;
                        break;
                    case "ReferencePanMass":
                        ReferencePanMass = value;
                        break;
                    case "ReferenceSize":
                        ReferenceSize = value;
                        break;
                    case "ReferencePanNumberToLoad":
                        // The float is cast to uint, so a fractional value is cut down, for
                        // example 3.7f stores pan number 3.
                        ReferencePanNumberToLoad = (uint)value;
                        break;
                    case "SampleSize":
                        SampleSize = value;
                        break;
                    case "SamplePanMass":
                        SamplePanMass = value;
                        break;
                    case "SamplePanNumberToLoad":
                        SamplePanNumberToLoad = (uint)value;
                        break;
                    case "MercuryPanType":
                        MercuryPanType = (MercuryPanTypesEnum)value;
                        break;
                    case "DiscardPanEndOfTest":
                        // Only a value that truncates to exactly 1 sets the flag, so 1f and 1.9f
                        // give true, while 0f and 0.5f give false.
                        DiscardPanEndOfTest = ((uint)value == 1);
                        break;
                    case "OverrideCoolerReadiness":
                        // The float is cast straight to the enum without checking that the result
                        // is a defined member.
                        OverrideCoolerReadiness = (OverrideCoolerReadinessEnum)value;
                        break;

                    default:
                        throw new ArgumentException(string.Format("DSCSetupSectionData unknown parm:{0}", index));
                }
            }
        }

        public virtual void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The base item fields come first; the uint32 read and dropped after them sits where
            // Write emits the legacy length word.
            InstrumentItemBase.ReadFromBinary(this, reader);

            reader.ReadUInt32();
            ProcedureID = new Guid(reader.ReadBytes(16));
            MinLoadTemperature = reader.ReadSingle();
            MaxLoadTemperature = reader.ReadSingle();
            MinUnloadTemperature = reader.ReadSingle();
            MaxUnloadTemperature = reader.ReadSingle();
            // From here on every enum and pan number is a 4-byte unsigned value, cast to its enum
            // type without a range check.
            FillCoolerAtEndOfRun = (DSCCmdSetProcedureAction.CoolerEndOfRun)reader.ReadUInt32();
            SampleSize = reader.ReadSingle();
            ReferenceSize = reader.ReadSingle();
            SamplePanMass = reader.ReadSingle();
            ReferencePanMass = reader.ReadSingle();
            SamplePanNumberToLoad = reader.ReadUInt32();
            ReferencePanNumberToLoad = reader.ReadUInt32();
            MercuryPanType = (MercuryPanTypesEnum)reader.ReadUInt32();
            EnablePanType = (DSCCmdSetProcedureAction.EnablePanMass)reader.ReadUInt32();

            //conditionally read the flag with istrument version
            if (instrumentVersion >= 2)
            {
                // Instruments before version 2 do not send this field, so in that case the flag
                // keeps its current value, which is false on a freshly built section.
                this.DiscardPanEndOfTest = (reader.ReadInt32() == 1);
            }

            // The cooler-readiness override exists from version 11 on; the raw value is assigned
            // only when Enum.IsDefined accepts it, so otherwise the previous value is kept.
            if (instrumentVersion >= 11)
            {
                uint value = reader.ReadUInt32();
                if (Enum.IsDefined(typeof(OverrideCoolerReadinessEnum), value))
                {
                    OverrideCoolerReadiness = (OverrideCoolerReadinessEnum)value;
                }
            }
        }

        public virtual EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The context must be a boxed int holding the target format version; it decides below
            // which version-gated fields are written.
            int targetFormatVersion = (int)context;

            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            InstrumentItemBase.Write(this, writer, entityId);

            // Example: for format version 1 the length word is 76 - 4 = 72, and the discard-pan
            // flag is also left out below, since that block needs version 2.
            uint outputLength = _length;
            if (targetFormatVersion <= 1)
            {
                // Prior to legacy target format version two, the semantics of TargetFormatFlags.LegacyFormatOnly were different.
                // The legacy format contained in those verions contained an extra uint32 which was later removed at the end
                // of block 2 (version at the beginning of the block).  For those versions, subtract 4 from the outputted length.
                outputLength -= 4;
            }

            // This length word is emitted only in the legacy format, ahead of the fields, which
            // mirrors where ReadFromBinary skips a uint32.
            writer.WriteLegacyFormatOnly(outputLength);

            writer.WriteField(entityId, Fields.ProcedureId, this.ProcedureID);
            writer.WriteField(entityId, Fields.MinLoadTemperature, this.MinLoadTemperature);
            writer.WriteField(entityId, Fields.MaxLoadTemperature, this.MaxLoadTemperature);
            writer.WriteField(entityId, Fields.MinUnloadTemperature, this.MinUnloadTemperature);
            writer.WriteField(entityId, Fields.MaxUnloadTemperature, this.MaxUnloadTemperature);
            // Enum fields are written with both the local enum type and the matching schema type,
            // so the raw uint value can be mapped between the two.
            writer.WriteEnumField(entityId, Fields.FillCoolerAtEndOfRun, typeof(DSCCmdSetProcedureAction.CoolerEndOfRun), typeof(CoolerEndOfRun), (uint)this.FillCoolerAtEndOfRun);
            writer.WriteField(entityId, Fields.SampleSize, this.SampleSize);
            writer.WriteField(entityId, Fields.ReferenceSize, this.ReferenceSize);
            writer.WriteField(entityId, Fields.SamplePanMass, this.SamplePanMass);
            writer.WriteField(entityId, Fields.ReferencePanMass, this.ReferencePanMass);
            writer.WriteField(entityId, Fields.SamplePanNumberToLoad, this.SamplePanNumberToLoad);
            writer.WriteField(entityId, Fields.ReferencePanNumberToLoad, this.ReferencePanNumberToLoad);
            writer.WriteEnumField(entityId, Fields.PanType, typeof(MercuryPanTypesEnum), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryPanType), (uint)this.MercuryPanType);
            writer.WriteEnumField(entityId, Fields.EnablePanType, typeof(DSCCmdSetProcedureAction.EnablePanMass), typeof(EnablePanMass), (uint)this.EnablePanType);

            if (targetFormatVersion >= 2)
            {
                bool didTestRunPanRequestDisposal = this.DiscardPanEndOfTest;
                // In the legacy format the flag goes out as a 1 or 0 word, matching the 4-byte
                // integer ReadFromBinary compares with 1.
                if ((writer.CurrentTargetFormatFlags & TargetFormatFlags.LegacyFormatOnly) == TargetFormatFlags.LegacyFormatOnly)
                {
                    // The existing file format stores a 4 byte unsigned integer representation of true or false.
                    // Since compatibility is required, save and load the entry as an unsigned integer.
                    writer.WriteLegacyFormatOnly(didTestRunPanRequestDisposal == true ? 1 : 0);
                }

                // Every target format flag except LegacyFormatOnly; when any of these is active
                // the flag is also written as a true bool field.
                TargetFormatFlags allSchemaFlags = ~TargetFormatFlags.LegacyFormatOnly;
                if ((writer.CurrentTargetFormatFlags & allSchemaFlags) != 0)
                {
                    // The restriction scope limits this write to the non-legacy formats, so the
                    // legacy stream does not receive the bool field on top of the integer written
                    // above.
                    using (var restrictionScope = writer.BeginTargetFormatRestrictionScope(allSchemaFlags))
                    {
                        writer.WriteField(entityId, Fields.DiscardPanEndOfTest, didTestRunPanRequestDisposal);
                    }
                }
            }

            if (targetFormatVersion >= 11)
            {
                // Written only for version 11 and later, matching the version at which
                // ReadFromBinary starts reading the override.
                writer.WriteEnumField(entityId, Fields.OverrideCoolerReadiness, typeof(OverrideCoolerReadinessEnum), typeof(OverrideCoolerReadiness), (uint)OverrideCoolerReadiness);
            }

            return entityId;
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            InstrumentItemBase.WriteToBinary(this, writer);
        }

        public override object Clone()
        {
            DSCSetupSectionData clone = new DSCSetupSectionData();
            clone.CopyFrom(this);
            return clone;
        }

        /// <summary>
        /// The base copy runs before the type check, and the cast result is checked before any
        /// field is read, so a source that is not a DSCSetupSectionData is rejected through
        /// CheckParameter.ForAsFailure.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            DSCSetupSectionData ssd = o as DSCSetupSectionData;
            CheckParameter.ForAsFailure(ssd);

            // Formatting the id to text and parsing it back gives an equal Guid.
            ProcedureID = Guid.Parse(ssd.ProcedureID.ToString());
            MinLoadTemperature = ssd.MinLoadTemperature;
            MaxLoadTemperature = ssd.MaxLoadTemperature;
            MinUnloadTemperature = ssd.MinUnloadTemperature;
            MaxUnloadTemperature = ssd.MaxUnloadTemperature;
            FillCoolerAtEndOfRun = ssd.FillCoolerAtEndOfRun;
            SampleSize = ssd.SampleSize;
            ReferenceSize = ssd.ReferenceSize;
            SamplePanMass = ssd.SamplePanMass;
            ReferencePanMass = ssd.ReferencePanMass;
            SamplePanNumberToLoad = ssd.SamplePanNumberToLoad;
            ReferencePanNumberToLoad = ssd.ReferencePanNumberToLoad;
            MercuryPanType = ssd.MercuryPanType;
            EnablePanType = ssd.EnablePanType;
            DiscardPanEndOfTest = ssd.DiscardPanEndOfTest;
            OverrideCoolerReadiness = ssd.OverrideCoolerReadiness;
        }
    }
}
