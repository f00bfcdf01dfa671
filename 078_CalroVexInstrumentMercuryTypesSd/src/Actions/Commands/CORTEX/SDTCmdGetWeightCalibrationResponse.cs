using Immutable2;
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Response carrying the constant-weight calibration read from the instrument. The binary
    /// layout must stay in step with SDTCmdSetWeightCalibrationCommand.WriteToBinary so a read
    /// calibration can be sent back unchanged.
    /// </summary>
    public class SDTCmdGetWeightCalibrationResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        public SDTCmdGetWeightCalibrationResponse()
            : base()
        {
        }

        /// <summary>
        /// Field order is fixed by the wire format: 16-byte GUID, nine 4-byte floats, then an
        /// 8-byte timestamp only from instrument version 2. Version 1 leaves TimeApplied at its
        /// default.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The GUID comes first and is always exactly 16 bytes; a short stream yields fewer
            // bytes and the Guid constructor then throws.
            GUID = new Guid(reader.ReadBytes(16));

            ReferenceBeamWeight = reader.ReadSingle();
            ReferenceBeamWeightAt200C = reader.ReadSingle();
            ReferenceBeamGain = reader.ReadSingle();

            SampleBeamWeight = reader.ReadSingle();
            SampleBeamWeightAt200C = reader.ReadSingle();
            SampleBeamGain = reader.ReadSingle();

            WeightRatio = reader.ReadSingle();
            ReferenceWeight = reader.ReadSingle();
            SampleWeight = reader.ReadSingle();

            // Older instruments send no timestamp, so reading it for version 1 would consume bytes
            // belonging to whatever follows.
            if (instrumentVersion >= 2)
            {
                var time = DateTime.FromBinary(reader.ReadInt64());
                TimeApplied = time;
            }
        }

        /// <summary>
        /// Writes the calibration to data files; context must be the instrument version boxed as an
        /// int, or the cast throws.
        /// </summary>
        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            var instrumentVersion = (int)context;
            var entityId = writer.GetNextEntityId(entityIdToUse);
            InstrumentItemBase.Write(this, writer, entityId);
            writer.WriteField(entityId, Fields.MessageId, GUID, TargetFormatFlags.Both);
            writer.WriteField(entityId, Fields.ReferenceBeamWeight, ReferenceBeamWeight, TargetFormatFlags.Both);
            writer.WriteField(entityId, Fields.ReferenceBeamWeightAt200C, ReferenceBeamWeightAt200C, TargetFormatFlags.Both);
            writer.WriteField(entityId, Fields.ReferenceBeamGain, ReferenceBeamGain, TargetFormatFlags.Both);
            writer.WriteField(entityId, Fields.SampleBeamWeight, SampleBeamWeight, TargetFormatFlags.Both);
            writer.WriteField(entityId, Fields.SampleBeamWeightAt200C, SampleBeamWeightAt200C, TargetFormatFlags.Both);
            writer.WriteField(entityId, Fields.SampleBeamGain, SampleBeamGain, TargetFormatFlags.Both);
            writer.WriteField(entityId, Fields.WeightRatio, WeightRatio, TargetFormatFlags.Both);
            writer.WriteField(entityId, Fields.ReferenceWeight, ReferenceWeight, TargetFormatFlags.Both);
            writer.WriteField(entityId, Fields.SampleWeight, SampleWeight, TargetFormatFlags.Both);
            // The timestamp field is written only where it was read, keeping files for version 1
            // free of a default timestamp.
            if (instrumentVersion >= 2)
            {
                writer.WriteFieldAsBinary(entityId, Fields.LocalTimestamp, TimeApplied, TargetFormatFlags.Both);
            }

            return entityId;
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Binary output is produced through the same field writer as Write, so the two forms
            // cannot drift apart.
            CalroVex.MercuryDeviceSupport.InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        #region IMercuryCalibration implmentation

        public override string ToString()
        {
            return "SDTCmdGetWeightCalibrationResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            // The base copy runs before this null and type check, so a bad argument reaches the
            // base first.
            CheckParameter.ForNull(o);
            SDTCmdGetWeightCalibrationResponse r = o as SDTCmdGetWeightCalibrationResponse;
            CheckParameter.ForAsFailure(r);

            // Rebuilding the Guid from its bytes gives an equal value.
            GUID = new Guid(r.GUID.ToByteArray());
            ReferenceBeamWeight = r.ReferenceBeamWeight;
            ReferenceBeamWeightAt200C = r.ReferenceBeamWeightAt200C;
            ReferenceBeamGain = r.ReferenceBeamGain;
            SampleBeamWeight = r.SampleBeamWeight;
            SampleBeamWeightAt200C = r.SampleBeamWeightAt200C;
            SampleBeamGain = r.SampleBeamGain;
            WeightRatio = r.WeightRatio;
            ReferenceWeight = r.ReferenceWeight;
            SampleWeight = r.SampleWeight;
            TimeApplied = r.TimeApplied;
        }

        public override object Clone()
        {
            SDTCmdGetWeightCalibrationResponse clone = new SDTCmdGetWeightCalibrationResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion IMercuryCalibration implmentation

        public CalibrationTypes CalibrationType { get { return CalibrationTypes.Weight; } }

        public Guid GUID { get; set; }

        /// <summary>
        /// Calibrated weight of the reference beam.  (Includes reference sample.)
        /// </summary>
        public float ReferenceBeamWeight { get; set; }

        /// <summary>
        /// Calibrated weight of the reference beam at 200 Celcius.
        /// </summary>
        public float ReferenceBeamWeightAt200C { get; set; }

        /// <summary>
        /// Gain value applied to the calibration calculations for reference beam strain measurements.
        /// </summary>
        public float ReferenceBeamGain { get; set; }

        public float SampleBeamWeight { get; set; }

        public float SampleBeamWeightAt200C { get; set; }

        public float SampleBeamGain { get; set; }

        /// <summary>
        /// Stored weight ratio, used to convert the measured reference beam pan weight to the measured sample beam pan
        /// weight and vice versa at lower test temperatures.  After calibration at 200 Celcius, the Instrument will not
        /// be able to measure pan weight via the reference beam pan weight while a sample is present.  Instead the factory
        /// calibration dial will be opened and the "high temperature dial" closed.  In this mode, the Instrument will use
        /// the weight ratio to convert reference beam pan weight to sample beam pan weight for calibration and runs.
        /// </summary>
        public float WeightRatio { get; set; }

        public float ReferenceWeight { get; set; }

        public float SampleWeight { get; set; }

        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// Always reports true; no range check is made on the stored values.
        /// </summary>
        public bool IsValid { get { return true; } }
    }
}
