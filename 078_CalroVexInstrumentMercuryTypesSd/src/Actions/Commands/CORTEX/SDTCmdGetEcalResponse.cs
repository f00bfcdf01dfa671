/*
 * Holds an E-cal calibration result: an identifier, reference-temperature, delta-T and
 * furnace-temperature offsets, and the time it was applied. ReadFromBinary and WriteToBinary use
 * one layout: the item header, a 16-byte GUID, the three offsets as singles in that order, then an
 * Int64 timestamp only when instrumentVersion is 2 or more. CopyFrom copies every field after the
 * base copy, and Clone builds a fresh instance and fills it through CopyFrom.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using ICloneable = System.ICloneable;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    public class SDTCmdGetEcalResponse : MercuryResponse, IMercuryCalibrationBinaryReadableWritable, ISupportTimeApplied
    {
        #region IMercuryCalibration

        public Guid GUID
        {
            get;
            set;
        }

        public float ReferenceTemperatureOffset
        {
            get;
            set;
        }

        public float DeltaTOffset
        {
            get;
            set;
        }

        public float FurnaceTemperatureOffset
        {
            get;
            set;
        }

        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.Ecal; }
        }

        #endregion

        public SDTCmdGetEcalResponse() : base()
        {
            // Each new instance gets its own identifier; ReadFromBinary and CopyFrom overwrite it.
            GUID = Guid.NewGuid();
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            GUID = new Guid(reader.ReadBytes(16));
            ReferenceTemperatureOffset = reader.ReadSingle();
            DeltaTOffset = reader.ReadSingle();
            FurnaceTemperatureOffset = reader.ReadSingle();

            // Streams from version 1 or lower carry no timestamp, so TimeApplied keeps whatever
            // value it already had.
            if (instrumentVersion >= 2)
            {
                // FromBinary restores both ticks and Kind from the value that ToBinary produced in
                // WriteToBinary.
                DateTime timeApplied = DateTime.FromBinary(reader.ReadInt64());
                TimeApplied = timeApplied;
            }
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            InstrumentItemBase.WriteToBinary(this, writer);
            writer.Write(GUID.ToByteArray());
            writer.Write(ReferenceTemperatureOffset);
            writer.Write(DeltaTOffset);
            writer.Write(FurnaceTemperatureOffset);
            // Must use the same version test as ReadFromBinary, or the reader would take the next
            // item's bytes as the timestamp or leave eight bytes unread.
            if (instrumentVersion >= 2)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return "SDTCmdGetEcalResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, "GetEcalResponse");
            SDTCmdGetEcalResponse other = o as SDTCmdGetEcalResponse;
            CheckParameter.ForAsFailure(other, "SDTCmdGetEcalResponse");

            GUID = other.GUID;
            ReferenceTemperatureOffset = other.ReferenceTemperatureOffset;
            DeltaTOffset = other.DeltaTOffset;
            FurnaceTemperatureOffset = other.FurnaceTemperatureOffset;
            TimeApplied = other.TimeApplied;
        }

        public override object Clone()
        {
            SDTCmdGetEcalResponse clone = new SDTCmdGetEcalResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #region ISupportTimeApplied

        public DateTime TimeApplied { get; set; }

        #endregion

        #region IMercuryCalibration

        public bool IsValid
        {
            // Always reports valid; none of the offset values are checked.
            get { return true; }
        }

        #endregion
    }
}
