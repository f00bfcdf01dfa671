/*
 * Holds the magnet temperature calibration returned by the instrument and can write it back out as
 * a calibration record. ReadFromBinary and Write use the same field order: GUID, factor, ADC
 * offset, then the timestamp only when the instrument version is 1 or more. Data read from a
 * version 0 instrument therefore leaves TimeApplied at its default. WriteToBinary does not encode
 * fields itself but hands this object to InstrumentItemBase, which goes through the IWriter path.
 * CopyFrom and Clone copy all four values.
 */
using System;
using System.IO;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{
    public class TGATransducerGetMagnetCalResponse : MercuryResponse, IMercuryCalibrationWritable
    {
        public Guid GUID { get; set; }
        public DateTime TimeApplied { get; set; }
        public double MagnetTemperatureFactor { get; set; }
        public double MagnetTemperatureAdcOffset { get; set; }
        /// <summary>
        /// Fixed for every instance, so callers can tell this record from other calibration kinds
        /// without reading any data.
        /// </summary>
        public CalibrationTypes CalibrationType => CalibrationTypes.MagnetTemperature;
        /// <summary>
        /// Always true; no value read from the stream affects it.
        /// </summary>
        public bool IsValid => true;

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The GUID takes the first 16 bytes after the base data and the two doubles follow at
            // 8 bytes each, so a version 0 payload is 32 bytes past the base and version 1 adds 8
            // more for the timestamp.
            this.GUID = new Guid(reader.ReadBytes(16));
            this.MagnetTemperatureFactor = reader.ReadDouble();
            this.MagnetTemperatureAdcOffset = reader.ReadDouble();
            if (instrumentVersion >= 1)
            {
                this.TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            }
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
        {
            // The context must be a boxed int holding the instrument version; any other object
            // makes this unboxing throw InvalidCastException, and null throws
            // NullReferenceException.
            int instrumentVersion = (int)context;
            EntityId entityId = writer.GetNextEntityId(entityIdToUse);        
            InstrumentItemBase.Write(this, writer, entityId);
            writer.WriteField(entityId, Fields.MessageId, GUID, TargetFormatFlags.TriLegacyWrite);
            writer.WriteField(entityId, Fields.MagnetTemperatureFactor, MagnetTemperatureFactor, TargetFormatFlags.TriLegacyWrite);
            writer.WriteField(entityId, Fields.MagnetTemperatureAdcOffset, MagnetTemperatureAdcOffset, TargetFormatFlags.TriLegacyWrite);
            if (instrumentVersion >= 1)
            {
                writer.WriteFieldAsBinary(entityId, Fields.LocalTimestamp, TimeApplied, TargetFormatFlags.TriLegacyWrite);
            }
            return entityId;
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("GUID: {0}, Magnet Temperature Factor {1}, MagnetTemperature ADC Offset {2}, TimeApplied {3}",
                this.GUID, this.MagnetTemperatureFactor, this.MagnetTemperatureAdcOffset, this.TimeApplied.ToString("F"));
            sb.AppendLine();
            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            TGATransducerGetMagnetCalResponse src = o as TGATransducerGetMagnetCalResponse;
            CheckParameter.ForAsFailure(src, null);
            this.GUID = new Guid(src.GUID.ToByteArray());
            this.MagnetTemperatureFactor = src.MagnetTemperatureFactor;
            this.MagnetTemperatureAdcOffset = src.MagnetTemperatureAdcOffset;
            this.TimeApplied = src.TimeApplied;
        }

        public override object Clone()
        {
            TGATransducerGetMagnetCalResponse magnetCalResponse = new TGATransducerGetMagnetCalResponse();
            magnetCalResponse.CopyFrom(this);
            return magnetCalResponse;
        }
    }
}
