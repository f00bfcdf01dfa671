/*
 * Holds the SA setup parameters of a procedure and moves them between the instrument's binary
 * layout and the entity writer. ReadFromBinary takes the common item header and a length word it
 * skips. It then reads a fixed run of 32-bit fields, plus one more flag only for instrument
 * version 1 or later. Write emits the same fields in the same order, each tagged for the MDIS
 * target, and writes Length to the legacy stream only. Booleans are written as 32-bit words in the
 * legacy stream and as bool fields elsewhere, through WriteBooleanAsUInt32.
 */
using System;
using System.IO;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Cortex
{
    public class SASetupSectionData : SetupSectionData, IInstrumentItemWritableAndBinaryWritable
    {
        #region Private Constants

        /// <summary>
        /// This is the byte count of the fields after the length word: 16 for the Guid, 4 + 4 for
        /// the next two values, 5 × 4 for the flags, 2 × 4 for two floats, 4 for a flag, 2 × 4 for
        /// two more floats, and 4 for the version-gated flag, giving 68.
        /// </summary>
        private const UInt32 _length = 68; // in Bytes

        #endregion // Constants

        #region Public Constructors

        /// <summary>
        /// Every new instance, including a clone before CopyFrom runs, gets a random ProcedureID.
        /// SkipWeightStabilization and the three post-test flags start true, the pan number starts
        /// at 1 with an Aluminum pan, and the other flags start false.
        /// </summary>
        public SASetupSectionData()
            : base()
        {
            ProcedureID = Guid.NewGuid();
            SamplePanNumberToLoad = 1;
            SkipWeightStabilization = true;
            PostTestTemperatureMethod = true;
            PostTestHumidityMethod = true;
            PostTestGas4ConcMethod = true;

            MercuryPanType = MercuryPanTypesEnum.Aluminum;
        }
        #endregion // Public Constructors

        #region Public Properties

        public override int Length
        {
            get { return (int)_length; }
        }

        public Guid ProcedureID { get; set; }

        public UInt32 SamplePanNumberToLoad { get; set; }

        public MercuryPanTypesEnum MercuryPanType { get; set; }

        public bool SkipWeightStabilization { get; set; }

        public bool PostTestTemperatureMethod { get; set; }

        public bool PostTestHumidityMethod { get; set; }

        public bool UnloadSampleEndOfTest { get; set; }

        public bool EnablePretestDrying { get; set; }

        /// <summary>
        /// These float defaults hold until ReadFromBinary or CopyFrom overwrites them. None of the
        /// float properties checks its range.
        /// </summary>
        private float _dryingTemperature = 60;
        public float DryingTemperature
        {
            get { return _dryingTemperature; }
            set { _dryingTemperature = value; }
        }

        private float _maxStabilizationDwellTime = 60;
        public float MaxStabilizationDwellTime
        {
            get { return _maxStabilizationDwellTime; }
            set { _maxStabilizationDwellTime = value; }
        }

        public bool EnablePretestDryingStabilization { get; set; }


        private float _pretestDryingStabilizationPercent = 5;
        public float PretestDryingStabilizationPercent
        {
            get { return _pretestDryingStabilizationPercent; }
            set { _pretestDryingStabilizationPercent = value; }
        }


        private float _pretestDryingStabilizationTime = 10;
        public float PretestDryingStabilizationTime
        {
            get { return _pretestDryingStabilizationTime; }
            set { _pretestDryingStabilizationTime = value; }
        }

        public bool PostTestGas4ConcMethod { get; set; }

        #endregion // Public Properties

        #region IInstrumentItemBinaryReadable

        /// <summary>
        /// The field order here is the binary layout and must match Write. It runs: header, length
        /// word, Guid, two 32-bit values, five flags, two floats, one flag, two floats, then the
        /// version-gated flag.
        /// </summary>
        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            InstrumentItemBase.ReadFromBinary(this, reader);

            // Discards the word at the position where Write places Length in the legacy stream.
            reader.ReadUInt32();
            // Builds the Guid from 16 raw bytes in the byte order that Guid.ToByteArray produces.
            ProcedureID = new Guid(reader.ReadBytes(16));
            SamplePanNumberToLoad = reader.ReadUInt32();
            // There is no range check, so a number with no matching enum member is still cast and
            // stored as it is.
            MercuryPanType = (MercuryPanTypesEnum)(int)reader.ReadUInt32();
            // Only exactly 1 reads as true; 0, 2 or any other value reads as false. The flags that
            // follow use the same rule.
            SkipWeightStabilization = (reader.ReadUInt32() == 1);
            PostTestTemperatureMethod = (reader.ReadUInt32() == 1);
            PostTestHumidityMethod = (reader.ReadUInt32() == 1);
            UnloadSampleEndOfTest = (reader.ReadUInt32() == 1);
            EnablePretestDrying = (reader.ReadUInt32() == 1);
            DryingTemperature = reader.ReadSingle();
            MaxStabilizationDwellTime = reader.ReadSingle();
            EnablePretestDryingStabilization = (reader.ReadUInt32() == 1);
            PretestDryingStabilizationPercent = reader.ReadSingle();
            PretestDryingStabilizationTime = reader.ReadSingle();
            // For version 0 the flag is not in the stream, so the property keeps its current
            // value, which is true on a freshly constructed instance.
            if (instrumentVersion >= 1)
            {
                PostTestGas4ConcMethod = (reader.ReadUInt32() == 1);
            }

        }

        #endregion // IInstrumentItemBinaryReadable

        #region IInstrumentItemBinaryWritable

        /// <summary>
        /// Each field carries a TargetFormatFlags.MDIS tag, which holds the legacy format, so the
        /// legacy stream gets every field ReadFromBinary reads, in its order.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = default(EntityId?),
            Keyword elementKeyword = null)
        {
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);

            InstrumentItemBase.Write(this, writer, entityId);
            // This length word goes to the legacy stream only. ReadFromBinary reads it and throws
            // it away.
            writer.WriteLegacyFormatOnly(Length);

            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.ProcedureId,
                ProcedureID, TargetFormatFlags.MDIS);

            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.SamplePanNumberToLoad,
                SamplePanNumberToLoad, TargetFormatFlags.MDIS);

            // Passes the model enum type, the legacy-format enum type and the raw uint value of
            // the pan type, so the field is described by both enums.
            writer.WriteEnumField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.PanType,
                typeof(MercuryPanTypesEnum), typeof(CalroVex.Common.LegacyTriFileFormat.MercuryPanType), (uint)MercuryPanType,
                TargetFormatFlags.MDIS);

            WriteBooleanAsUInt32(writer, entityId, SkipWeightStabilization, CalroVex.Common.LegacyTriFileFormat.Fields.SkipWeightStabilization);
            WriteBooleanAsUInt32(writer, entityId, PostTestTemperatureMethod, CalroVex.Common.LegacyTriFileFormat.Fields.PostTestTemperatureMethod);
            WriteBooleanAsUInt32(writer, entityId, PostTestHumidityMethod, CalroVex.Common.LegacyTriFileFormat.Fields.PostTestHumidityMethod);
            WriteBooleanAsUInt32(writer, entityId, UnloadSampleEndOfTest, CalroVex.Common.LegacyTriFileFormat.Fields.UnloadSampleEndOfTest);
            WriteBooleanAsUInt32(writer, entityId, EnablePretestDrying, CalroVex.Common.LegacyTriFileFormat.Fields.EnablePretestDrying);

            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.DryingTemperature, DryingTemperature, TargetFormatFlags.MDIS);
            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.MaxStabilizationDwellTime, MaxStabilizationDwellTime, TargetFormatFlags.MDIS);

            WriteBooleanAsUInt32(writer, entityId, EnablePretestDryingStabilization, CalroVex.Common.LegacyTriFileFormat.Fields.EnablePretestDryingStabilization);

            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.PretestDryingStabilizationPercentage, PretestDryingStabilizationPercent, TargetFormatFlags.MDIS);
            writer.WriteField(entityId, CalroVex.Common.LegacyTriFileFormat.Fields.PretestDryingStabilizationTime, PretestDryingStabilizationTime, TargetFormatFlags.MDIS);

            // context must be the instrument version as a boxed int. A null context throws
            // NullReferenceException on unboxing, and a value of any other type throws
            // InvalidCastException.
            int instrumentVersion = (int)context;

            // This field is written only for version 1 and later, matching ReadFromBinary.
            if (instrumentVersion >= 1)
            {
                WriteBooleanAsUInt32(writer, entityId, PostTestGas4ConcMethod, CalroVex.Common.LegacyTriFileFormat.Fields.PostTestGas4ConcMethod);
            }

            return entityId;
        }

        /// <summary>
        /// Writes a flag as 1U or 0U into the legacy stream, where ReadFromBinary expects a 32-bit
        /// word, and as a bool field into each other active target format.
        /// </summary>
        private static void WriteBooleanAsUInt32(IWriter writer, EntityId entityId, bool value, Field<bool> field)
        {
            var targetFormatFlags = writer.CurrentTargetFormatFlags;

            // For example, with the flags Legacy plus one other format and a value of true, the
            // legacy stream gets 1U and then the other format gets the bool field.
            if ((targetFormatFlags & TargetFormatFlags.Legacy) == TargetFormatFlags.Legacy)
            {
                writer.WriteLegacyFormatOnly(value ? 1U : 0U);
            }
            // Removes Legacy from the active flags. If Legacy alone was active, otherFlags is None
            // and nothing more is written.
            var otherFlags = (targetFormatFlags & ~TargetFormatFlags.Legacy);

            if (otherFlags != TargetFormatFlags.None)
            {
                // The scope limits the write to otherFlags, which exclude Legacy, so the legacy
                // stream holds only the word written above.
                using (writer.BeginTargetFormatRestrictionScope(otherFlags))
                {
                    writer.WriteField(entityId, field, value, TargetFormatFlags.MDIS);
                }
            }
        }

        /// <summary>
        /// Hands binary output, with the instrument version, to
        /// InstrumentItemBase.WriteToBinaryUsingIWriter, so the field layout is not written out a
        /// second time here.
        /// </summary>
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        #endregion // IInstrumentItemBinaryWritable

        #region ICloneable and IDeepCopyable

        public override object Clone()
        {
            SASetupSectionData clone = new SASetupSectionData();
            clone.CopyFrom(this);
            return clone;
        }

        /// <summary>
        /// Copies every property after the base copy and the type check. A new property must be
        /// added here as well as to ReadFromBinary and Write; otherwise clones lose it.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            SASetupSectionData seg = o as SASetupSectionData;
            CheckParameter.ForAsFailure(seg);

            // Rebuilding the Guid from its bytes gives a value equal to the source's. It replaces
            // the random Guid that the clone's constructor generated.
            this.ProcedureID = new Guid(seg.ProcedureID.ToByteArray());
            this.SamplePanNumberToLoad = seg.SamplePanNumberToLoad;
            this.MercuryPanType = seg.MercuryPanType;
            this.SkipWeightStabilization = seg.SkipWeightStabilization;
            this.PostTestTemperatureMethod = seg.PostTestTemperatureMethod;
            this.PostTestHumidityMethod = seg.PostTestHumidityMethod;
            this.UnloadSampleEndOfTest = seg.UnloadSampleEndOfTest;
            this.EnablePretestDrying = seg.EnablePretestDrying;
            this.DryingTemperature = seg.DryingTemperature;
            this.MaxStabilizationDwellTime = seg.MaxStabilizationDwellTime;
            this.EnablePretestDryingStabilization = seg.EnablePretestDryingStabilization;
            this.PretestDryingStabilizationPercent = seg.PretestDryingStabilizationPercent;
            this.PretestDryingStabilizationTime = seg.PretestDryingStabilizationTime;
            this.PostTestGas4ConcMethod = seg.PostTestGas4ConcMethod;
        }

        #endregion // ICloneable and IDeepCopyable
    }
}
