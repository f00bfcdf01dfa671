/*
 * Holds a room-temperature calibration result: an identifier, a measured and a correct
 * temperature, and the time it was applied. The binary layout is the item header, a 16-byte GUID,
 * the correct temperature then the measured temperature as singles, and an Int64 timestamp only
 * when instrumentVersion is 2 or more. Clone creates a new instance and copies every field into it
 * through CopyFrom.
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
    public class SDTCmdGetRoomTempResponse : MercuryResponse, IMercuryCalibrationBinaryReadableWritable, ISupportTimeApplied
    {
        #region IMercuryCalibration

        public Guid GUID
        {
            get;
            set;
        }

        public float MeasuredTemperature
        {
            get;
            set;
        }

        public float CorrectTemperature
        {
            get;
            set;
        }

        public CalibrationTypes CalibrationType
        {
            get { return CalibrationTypes.RoomTemperature; }
        }

        #endregion

        public SDTCmdGetRoomTempResponse (): base()
        {
            // Each instance starts with a fresh identifier, which reading or copying replaces.
            GUID = Guid.NewGuid();
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            GUID = new Guid(reader.ReadBytes(16));
            // The correct temperature comes before the measured one in the stream, the reverse of
            // the property order. Swapping these two reads would quietly exchange the values.
            CorrectTemperature = reader.ReadSingle();
            MeasuredTemperature = reader.ReadSingle();

            // For version 1 or lower no timestamp is read, and TimeApplied is left unchanged.
            if (instrumentVersion >= 2)
            {
                DateTime timeApplied = DateTime.FromBinary(reader.ReadInt64());
                TimeApplied = timeApplied;
            }
        }

        public void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            InstrumentItemBase.WriteToBinary(this, writer);
            writer.Write(GUID.ToByteArray());
            // The write order and the version test must match ReadFromBinary exactly.
            writer.Write(CorrectTemperature);
            writer.Write(MeasuredTemperature);
            if (instrumentVersion >= 2)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return "SDTCmdGetRoomTempResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, "GetRoomTempResponse");
            SDTCmdGetRoomTempResponse other = o as SDTCmdGetRoomTempResponse;
            CheckParameter.ForAsFailure(other, "SDTCmdGetRoomTempResponse");

            CorrectTemperature = other.CorrectTemperature;
            GUID = other.GUID;
            MeasuredTemperature = other.MeasuredTemperature;
            TimeApplied = other.TimeApplied;
        }

        public override object Clone()
        {
            SDTCmdGetRoomTempResponse clone = new SDTCmdGetRoomTempResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #region ISupportTimeApplied

        public DateTime TimeApplied { get; set; }

        #endregion

        #region IMercuryCalibration

        public bool IsValid
        {
            // Always valid; neither temperature is checked.
            get { return true; }
        }

        #endregion
    }
}
