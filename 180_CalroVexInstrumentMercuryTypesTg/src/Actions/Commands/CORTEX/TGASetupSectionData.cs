/*
 * Holds the TGA-specific settings of a procedure's setup section and moves them between objects, a
 * binary stream and an IWriter. ReadFromBinary takes the base item data, a length word and then
 * the TGA fields in the same order that Write emits them, so both sides must change together.
 * Booleans travel as a 32-bit 0 or 1 in the legacy format and as booleans in any other target
 * format, and on reading only exactly 1 counts as true. Clone and CopyFrom give a full copy with
 * its own ProcedureID value.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using Immutable2;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    public class TGASetupSectionData : SetupSectionData, IInstrumentItemWritableAndBinaryWritable, IInstrumentItemBinaryReadable
    {
        /// <summary>
        /// 44 is the byte size of the TGA fields that follow the length word: a 16-byte GUID plus
        /// seven 4-byte values.
        /// </summary>
        uint _length = 44;

        public TGASetupSectionData() : base()
        {
            // A new section gets a fresh procedure id, no end-of-run delay, and cool-until values
            // of 30 and 20 minutes; pan number 1 and air cooling on come from the field
            // initializers.
            ProcedureID = Guid.NewGuid();
            EndOfRunDelay = 0;
            CoolUnitTemperature = 30;
            CoolUnitTimeInMins = 20;
        }

        /// <summary>
        /// Length adds the TGA byte count to the base section's length, so the legacy length word
        /// written by Write covers both.
        /// </summary>
        public override int Length => base.Length + (int)_length;

        public Guid ProcedureID
        { get; set; }

        uint _samplePanNumberToLoad = 1;
        public uint SamplePanNumberToLoad
        {
            get { return _samplePanNumberToLoad; }
            set { _samplePanNumberToLoad = value; }
        }

        public MercuryPanTypesEnum MercuryPanType
        { get; set; }


        public bool SkipWeightStabilization
        { get; set; }

        // This controls whether the air cooling is engaged in the cool mode
        bool _airCoolEnable = true;
        public bool AirCoolEnable
        {
            get { return _airCoolEnable; }
            set { _airCoolEnable = value; }
        }

        public float EndOfRunDelay
        { get; set; }

        public float CoolUnitTemperature
        { get; set; }

        public float CoolUnitTimeInMins
        { get; set; }

        public virtual void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            InstrumentItemBase.ReadFromBinary(this, reader);
            // The stored length becomes whatever the stream holds, so Length afterwards reflects
            // the source rather than 44; the fields below are still read one by one and are not
            // skipped by it.
            _length = reader.ReadUInt32();

            ProcedureID = new Guid(reader.ReadBytes(16));

            SamplePanNumberToLoad = reader.ReadUInt32();

            MercuryPanType = (MercuryPanTypesEnum)reader.ReadUInt32();

            // convert between UInt32 in binary and C# bool
            SkipWeightStabilization = (reader.ReadUInt32() == 1);

            EndOfRunDelay = reader.ReadSingle();

            // convert between UInt32 in binary and C# bool
            AirCoolEnable = (reader.ReadUInt32() == 1);

            CoolUnitTemperature = reader.ReadSingle();
            CoolUnitTimeInMins = reader.ReadSingle();
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, global::Immutable2.Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse); // assume this is a part of another entity
            MercuryDeviceSupport.InstrumentItemBase.Write(this, writer, entityId);

            // use the existing length.  it tells the cortex how many bytes to skip if it does not know this section
            writer.WriteLegacyFormatOnly(Length);

            // The field order here must match ReadFromBinary: id, pan number, pan type, skip flag,
            // delay, air-cool flag, then the two cool-until values.
            writer.WriteField(entityId, Fields.ProcedureId, ProcedureID);
            writer.WriteField(entityId, Fields.SamplePanNumberToLoad, SamplePanNumberToLoad);

            writer.WriteEnumField(entityId, Fields.PanType, typeof(MercuryPanTypesEnum), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryPanType), (uint)MercuryPanType);

            WriteBooleanAsUInt32(writer, entityId, SkipWeightStabilization, Fields.SkipWeightStabilization);

            writer.WriteField(entityId, Fields.EndOfRunDelay, EndOfRunDelay);

            WriteBooleanAsUInt32(writer, entityId, AirCoolEnable, Fields.AirCoolEnable);

            writer.WriteField(entityId, Fields.CoolUntilTemperature, CoolUnitTemperature);
            writer.WriteField(entityId, Fields.CoolUntilTimeInMins, CoolUnitTimeInMins);

            return entityId;
        }

        /// <summary>
        /// Writes a flag once for each kind of target format. When the writer's flags include the
        /// legacy format, a uint 1 or 0 goes out. The legacy flag is then cleared, and if any other
        /// format remains, the bool is written as a field inside a scope limited to those formats.
        /// Example: Legacy alone writes only the uint, no legacy flag writes only the bool, and
        /// Legacy plus another format writes both.
        /// </summary>
        static void WriteBooleanAsUInt32(IWriter writer, EntityId entityId, bool value, Field<bool> field)
        {
            TargetFormatFlags currentFlags = writer.CurrentTargetFormatFlags;
            if ((currentFlags & TargetFormatFlags.LegacyFormat) == TargetFormatFlags.LegacyFormat)
            {
                writer.WriteLegacyFormatOnly((uint)(value ? 1 : 0));
            }

            TargetFormatFlags newFlags = currentFlags & ~TargetFormatFlags.LegacyFormat;
            if (newFlags != TargetFormatFlags.None)
            {
                using (writer.BeginTargetFormatRestrictionScope(newFlags))
                {
                    writer.WriteField(entityId, field, value);
                }
            }
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The binary form comes from InstrumentItemBase.WriteToBinaryUsingIWriter, and nothing
            // here writes bytes directly.
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        /// ICloneable
        public override object Clone()
        {
            // CopyFrom overwrites the new section's random ProcedureID and its defaults.
            TGASetupSectionData setupSectionData = new TGASetupSectionData();
            setupSectionData.CopyFrom(this);
            return setupSectionData;
        }


        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            TGASetupSectionData setup = o as TGASetupSectionData;
            CheckParameter.ForAsFailure(setup);
            // The procedure id is rebuilt from its bytes, giving an equal Guid value.
            ProcedureID = new Guid(setup.ProcedureID.ToByteArray());
            SamplePanNumberToLoad = setup.SamplePanNumberToLoad;
            MercuryPanType = setup.MercuryPanType;
            SkipWeightStabilization = setup.SkipWeightStabilization;
            EndOfRunDelay = setup.EndOfRunDelay;
            AirCoolEnable = setup.AirCoolEnable;
            CoolUnitTemperature = setup.CoolUnitTemperature;
            CoolUnitTimeInMins = setup.CoolUnitTimeInMins;
        }
    }
}
