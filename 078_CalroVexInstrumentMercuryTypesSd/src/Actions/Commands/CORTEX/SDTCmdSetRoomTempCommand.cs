// The SDT cortex room temperature set command named in the file name, written from its caller
// (SDTCortexNode); the id is of our own choosing: the set id (0x0301....) paired with the room
// temperature get id 0x0300000D. Its field order matches SDTCmdGetRoomTempResponse.
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Sends a room temperature calibration (correct and measured temperature) to the instrument.
    /// </summary>
    public class SDTCmdSetRoomTempCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        /// <summary>
        /// Given a calibration reply, the command takes every value from it, GUID included, and
        /// returns before a new GUID is made. Given none, the fields stay at their defaults and
        /// GUID gets a new random value.
        /// </summary>
        public SDTCmdSetRoomTempCommand(IMercuryCalibration response = null)
            : base(0x0301000Du, InstrumentCommandType.Action, nameof(SDTCmdSetRoomTempCommand))
        {
            if (response != null)
            {
                InitWithCalibration(response);
                return;
            }

            GUID = Guid.NewGuid();
        }

        /// <summary>
        /// Only an SDTCmdGetRoomTempResponse is accepted. Any other IMercuryCalibration, or null
        /// (the as-cast gives null), throws ArgumentException before any field changes.
        /// </summary>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            SDTCmdGetRoomTempResponse calResponse = response as SDTCmdGetRoomTempResponse;
            if (calResponse == null)
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO SDTCmdSetRoomTempCommand COMMAND!");
            }

            CorrectTemperature = calResponse.CorrectTemperature;
            MeasuredTemperature = calResponse.MeasuredTemperature;
            GUID = calResponse.GUID;
            TimeApplied = calResponse.TimeApplied;
        }

        public Guid GUID { get; set; }

        public float MeasuredTemperature { get; set; }

        public float CorrectTemperature { get; set; }

        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// After the base command data come 16 GUID bytes, then CorrectTemperature and
        /// MeasuredTemperature as 4-byte floats. From version 2, TimeApplied follows as the 8-byte
        /// DateTime.ToBinary value. That is 24 bytes after the base data for version 1 and 32 for
        /// version 2.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(GUID.ToByteArray());
            writer.Write(CorrectTemperature);
            writer.Write(MeasuredTemperature);
            if (instrumentVersion >= 2)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return nameof(SDTCmdSetRoomTempCommand);
        }

        /// <summary>
        /// Base fields are copied first, and the source type is checked by CheckParameter before
        /// any of the four values is read.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdSetRoomTempCommand cmd = o as SDTCmdSetRoomTempCommand;
            CheckParameter.ForAsFailure(cmd);

            GUID = cmd.GUID;
            CorrectTemperature = cmd.CorrectTemperature;
            MeasuredTemperature = cmd.MeasuredTemperature;
            TimeApplied = cmd.TimeApplied;
        }

        public override object Clone()
        {
            // The parameterless constructor gives the clone a new GUID, and CopyFrom then replaces
            // it, so clone and original carry the same GUID.
            SDTCmdSetRoomTempCommand clone = new SDTCmdSetRoomTempCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
