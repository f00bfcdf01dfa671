/*
 * Holds the MTMACTE calibration constant reported by the instrument, with the GUID and time stamp
 * of that calibration. ReadFromBinary fills the three values from the reply bytes after the base
 * part. Write emits them as fields of one entity through an IWriter, and WriteToBinary routes
 * binary output through that same IWriter path. CopyFrom and Clone give a field-by-field copy.
 * TmaCmdSetMTMACTECalConstant reads this type in InitWithCalibration.
 */
using System;
using System.IO;
using System.Linq;
using Immutable2;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.MTMACTECal
{
    public class TmaCmdGetMTMACTECalConstantResponse : MercuryResponse
        , IMercuryCalibrationWritable
    {
        public TmaCmdGetMTMACTECalConstantResponse()
        {
        }

        public CalibrationTypes CalibrationType { get { return CalibrationTypes.MTMACTE; } }

        public Guid GUID { get; set; }
        public double MTMACTEConstant { get; set; }
        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// Always true, because no check is applied to the stored constant.
        /// </summary>
        public bool IsValid { get { return true; } }


        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Reply layout after the base part is 16 GUID bytes, then an Int64 from
            // DateTime.ToBinary, then an 8-byte double: 32 bytes in all. If the stream runs short,
            // ReadBytes returns fewer than 16 bytes and the Guid constructor throws.
            GUID = new Guid(reader.ReadBytes(16));
            // FromBinary restores the DateTimeKind that ToBinary encoded, so a local time comes
            // back marked Local.
            TimeApplied = DateTime.FromBinary(reader.ReadInt64());
            MTMACTEConstant = reader.ReadDouble();
        }

        public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            // The entity id is taken first so that the base-item fields and the three calibration
            // fields below all land on the same entity.
            var entityId = writer.GetNextEntityId(entityIdToUse);
            InstrumentItemBase.Write(
                this,
                writer,
                entityId);

            writer.WriteField(entityId, Fields.MessageId, GUID, TargetFormatFlags.All);
            writer.WriteFieldAsBinary(entityId, Fields.LocalTimestamp, TimeApplied, TargetFormatFlags.All);
            writer.WriteField(entityId, Fields.MTMACTEConstant, MTMACTEConstant, TargetFormatFlags.All);
            return entityId;
        }
        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            InstrumentItemBase.WriteToBinaryUsingIWriter(this, writer, instrumentVersion);
        }
        public override string ToString()
        {
            return string.Format("Set MTMACTE Constant Response: GUID: {0}, TimeStamp: {1}, MTMACTEConstant: {2}",
                GUID,
                TimeApplied,
                MTMACTEConstant);
        }

        public override void CopyFrom(Object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // For an object of another type the as-cast gives null. That null goes to
            // CheckParameter.ForAsFailure before any field is read.
            var other = o as TmaCmdGetMTMACTECalConstantResponse;
            CheckParameter.ForAsFailure(other);

            GUID = other.GUID;
            TimeApplied = other.TimeApplied;
            MTMACTEConstant = other.MTMACTEConstant;
        }

        public override object Clone()
        {
            var myNew = new TmaCmdGetMTMACTECalConstantResponse();
            myNew.CopyFrom(this);
            return myNew;
        }
    }
}
