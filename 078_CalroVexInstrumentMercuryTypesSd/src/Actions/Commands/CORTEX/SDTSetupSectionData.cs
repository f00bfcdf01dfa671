/*
 * Holds the setup parameters of an SDT procedure: procedure id, pans to load, pan type,
 * weight-stabilization and air-cool flags, cool-until temperature, sample mode and end-of-run
 * delay. Parms and the string indexer let callers read and set most of these generically as
 * floats. The binary form is a size-prefixed block whose size is 48 when EndOfRunDelay is present
 * and 44 when it is not. Write chooses between them from the int context, and ReadFromBinary reads
 * the delay only for size 48 with version 1 or higher. Booleans are written as legacy uint 0/1
 * values and as bool fields for the other formats, through WriteBooleanAsUInt32.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercuryTypesSdt.Segments;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    public class SDTSetupSectionData : SetupSectionData, IInstrumentItemWritableAndBinaryWritable
    {
        /// <summary>
        /// Payload size without the size prefix: 16 bytes of GUID, seven 4-byte fields making 28,
        /// and the 4-byte delay, so 16 + 28 + 4 = 48.
        /// </summary>
        private uint _length = 48;

        public SDTSetupSectionData ()
        {
            // Defaults for a new section: a fresh id, no end-of-run delay, air cooling on, and
            // cooling until 50.
            ProcedureID = Guid.NewGuid();
            EndOfRunDelay = 0;
            AirCoolEnable = true;
            CoolUntilTemperature = 50;
        }

        public override int Length
        {
            // Always adds the full 48, whatever the version.
            get { return base.Length + (int) _length; }
        }

        public Guid ProcedureID
        {
            get;
            set;
        }

        public UInt32 SamplePanNumberToLoad
        {
            get;
            set;
        }

        public UInt32 ReferencePanNumberToLoad
        {
            get;
            set;
        }

        public MercuryPanTypesEnum MercuryPanType
        {
            get;
            set;
        }

        public Boolean SkipWeightStabilization
        {
            get;
            set;
        }

        public Boolean AirCoolEnable
        {
            get;
            set;
        }

        public float CoolUntilTemperature
        {
            get;
            set;
        }

        public float EndOfRunDelay
        {
            get;
            set;
        }

        public UInt32 SampleMode
        {
            get;
            set;
        }

        public override List<string> Parms
        {
            get
            {
                // These are the names the indexer accepts. ProcedureID and EndOfRunDelay are not
                // among them and can be changed only through their properties.
                return new List<string>{
                    "SamplePanNumberToLoad",
                    "ReferencePanNumberToLoad",
                    "MercuryPanType",
                    "SkipWeightStabilization",
                    "AirCoolEnable",
                    "CoolUntilTemperature",
                    "SampleMode" };
            }
        }

        /// <summary>
        /// Every value passes through float, so uint values above 2^24 lose precision; for example,
        /// 16777217 reads back as 16777216.
        /// </summary>
        public override float this[string index]
        {
            get
            {
                switch (index)
                {
                    case "SamplePanNumberToLoad":
                        return SamplePanNumberToLoad;
                    case "ReferencePanNumberToLoad":
                        return ReferencePanNumberToLoad;
                    case "MercuryPanType":
                        return (int)MercuryPanType;
                    case "SkipWeightStabilization":
                        // Booleans are exposed as exactly 1 or 0.
                        return SkipWeightStabilization ? 1 : 0;
                    case "AirCoolEnable":
                        return AirCoolEnable ? 1 : 0;
                    case "CoolUntilTemperature":
                        return CoolUntilTemperature;
                    case "SampleMode":
                        return SampleMode;
                    default:
                        throw new ArgumentException(String.Format("SDTSetupSectionData unknown parm:{0}", index));
                }
            }
            set
            {
                switch (index)
                {
                    case "SamplePanNumberToLoad":
                        // The float is truncated toward zero, so 2.7 becomes 2.
                        SamplePanNumberToLoad = (uint)value;
                        return;
                    case "ReferencePanNumberToLoad":
                        ReferencePanNumberToLoad = (uint)value;
                        return;
                    case "MercuryPanType":
                        MercuryPanType = (MercuryPanTypesEnum)(int)value;
                        return;
                    case "SkipWeightStabilization":
                        // True only when the value truncates to exactly 1: 1.7 gives true, but 2
                        // or 0.5 give false.
                        SkipWeightStabilization = (int)value == 1;
                        return;
                    case "AirCoolEnable":
                        AirCoolEnable = (int)value == 1;
                        return;
                    case "CoolUntilTemperature":
                        CoolUntilTemperature = value;
                        return;
                    case "SampleMode":
                        SampleMode = (uint)value;
                        return;
                    default:
                        throw new ArgumentException(String.Format("SDTSetupSectionData unknown parm:{0}", index));
                }
            }
        }

        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            InstrumentItemBase.ReadFromBinary(this, reader);

            // The size prefix is read before the fields because it decides whether the delay
            // follows them.
            uint size = reader.ReadUInt32();
            ProcedureID = new Guid(reader.ReadBytes(16));
            SamplePanNumberToLoad = reader.ReadUInt32();
            ReferencePanNumberToLoad = reader.ReadUInt32();
            MercuryPanType = (MercuryPanTypesEnum) reader.ReadUInt32();
            SkipWeightStabilization = reader.ReadUInt32() == 1;
            AirCoolEnable = reader.ReadUInt32() == 1;
            CoolUntilTemperature = reader.ReadSingle();
            SampleMode = reader.ReadUInt32();
            // A 44-byte block, or a version-0 stream, leaves EndOfRunDelay at its current value,
            // which is 0 on a new instance.
            if (size == _length && instrumentVersion >= 1)
            {
                EndOfRunDelay = reader.ReadSingle();
            }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var setupSectionDataId = writer.GetNextEntityId(entityIdToUse);

            InstrumentItemBase.Write(this, writer, setupSectionDataId);

            // For example, a context of 0 gives a size of 44, and 1 or more gives 48, matching the
            // reader's test for size 48.
            var packageLength = _length;
            // The context must be a boxed int holding the instrument version, or this cast throws.
            var int_context = (int)context;
            if (int_context < 1)
            {
                packageLength -= 4;
            }

            // The size prefix is written only in the legacy format.
            writer.WriteLegacyFormatOnly(packageLength);

            writer.WriteField(setupSectionDataId, Fields.ProcedureId, ProcedureID, 
                TargetFormatFlags.Lhs | TargetFormatFlags.Modern);

            writer.WriteField(setupSectionDataId, Fields.SamplePanNumberToLoad, SamplePanNumberToLoad,
                TargetFormatFlags.Lhs | TargetFormatFlags.Modern);

            writer.WriteField(setupSectionDataId, Fields.ReferencePanNumberToLoad, ReferencePanNumberToLoad,
                TargetFormatFlags.Lhs | TargetFormatFlags.Modern);

            writer.WriteEnumField (setupSectionDataId, Fields.PanType, typeof (MercuryPanTypesEnum),
                typeof (CalroVex.Common.LegacyTriFileFormat.MercuryPanType), (uint) MercuryPanType, TargetFormatFlags.Lhs | TargetFormatFlags.Modern);

            // Routed through the helper so that the legacy stream gets a 4-byte uint, as
            // ReadFromBinary expects.
            WriteBooleanAsUInt32(writer, setupSectionDataId, SkipWeightStabilization, Fields.SkipWeightStabilization);
            WriteBooleanAsUInt32(writer, setupSectionDataId, AirCoolEnable, Fields.AirCoolEnable);

            writer.WriteField(setupSectionDataId, Fields.CoolUntilTemperature, CoolUntilTemperature,
                TargetFormatFlags.Lhs | TargetFormatFlags.Modern);

            writer.WriteField(setupSectionDataId, Fields.SampleMode, SampleMode,
                TargetFormatFlags.Lhs | TargetFormatFlags.Modern);

            // Written only when the size prefix above included these 4 bytes.
            if (int_context >= 1)
            {
                writer.WriteField(setupSectionDataId, Fields.EndOfRunDelay, EndOfRunDelay,
                    TargetFormatFlags.Lhs | TargetFormatFlags.Modern);
            }

            return setupSectionDataId;
        }

        /// <summary>
        /// When the current targets include Lhs, writes the value as a legacy-only uint of 1 or 0.
        /// If any target remains after Lhs is removed, it then writes the value as a bool field
        /// restricted to those remaining targets, so Lhs never receives it twice.
        /// </summary>
        private static void WriteBooleanAsUInt32(IWriter writer, EntityId entityId, bool value, Field<bool> field)
        {
            var targetFormatFlags = writer.CurrentTargetFormatFlags;

            if((targetFormatFlags & TargetFormatFlags.Lhs) == TargetFormatFlags.Lhs)
            {
                writer.WriteLegacyFormatOnly ((value ? 1U : 0));
            }

            var newTargetFormatFlags = targetFormatFlags & 
                   ~TargetFormatFlags.Lhs;

            if(newTargetFormatFlags != TargetFormatFlags.NotSet)
            {
                // The restriction lasts for the using block. Within it, this WriteField reaches
                // only the non-Lhs targets even though its flags name Lhs.
                using ((writer.BeginTargetFormatRestrictionScope (newTargetFormatFlags)))
                {
                    writer.WriteField(entityId, field, value,
                        TargetFormatFlags.Lhs | TargetFormatFlags.Modern);
                }
            }
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Goes through Write, so the binary form and the size prefix come from the same code.
            InstrumentItemBase.WriteToBinaryUsingIWriter (this, writer, instrumentVersion);
        }


        public override object Clone()
        {
            SDTSetupSectionData clone = new SDTSetupSectionData();
            clone.CopyFrom(this);
            return clone;
        }

        public override void CopyFrom(object o)
        {
            // The base part is copied before the null and type checks below.
            base.CopyFrom(o);

            CheckParameter.ForNull(o, "SDTSetupSectionData");
            SDTSetupSectionData other = o as SDTSetupSectionData;
            CheckParameter.ForAsFailure(other, "SDTSetupSectionData");

            // Rebuilt from the bytes; the result equals the source's id.
            ProcedureID = new Guid(other.ProcedureID.ToByteArray());
            SamplePanNumberToLoad = other.SamplePanNumberToLoad;
            ReferencePanNumberToLoad = other.ReferencePanNumberToLoad;
            MercuryPanType = other.MercuryPanType;
            SkipWeightStabilization = other.SkipWeightStabilization;
            AirCoolEnable = other.AirCoolEnable;
            CoolUntilTemperature = other.CoolUntilTemperature;
            SampleMode = other.SampleMode;
            // Unlike the indexer, CopyFrom also carries ProcedureID and EndOfRunDelay.
            EndOfRunDelay = other.EndOfRunDelay;
        }
    }
}
