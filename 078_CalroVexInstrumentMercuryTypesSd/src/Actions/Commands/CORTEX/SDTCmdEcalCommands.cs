// The SDT cortex electrical offset calibration get and set commands named in the file name,
// written from their caller (SDTCortexNode); the reply is SDTCmdGetEcalResponse. The get/set ids
// (0x0300000B/0x0301000B) are of our own choosing, free SDT cortex ids.
using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Asks the instrument for the electrical offset calibration.
    /// </summary>
    public class SDTCmdGetEcalCommand : MercuryCommand
    {
        /// <summary>
        /// Uses get id 0x0300000B as a GetProperty command with no payload of its own, so only the
        /// base header is sent.
        /// </summary>
        public SDTCmdGetEcalCommand() : base(0x0300000Bu, InstrumentCommandType.GetProperty, nameof(SDTCmdGetEcalCommand))
        { }

        public override string ToString()
        {
            return nameof(SDTCmdGetEcalCommand);
        }

        /// <summary>
        /// Builds a new instance and fills it through CopyFrom after the type check; the get
        /// command has no fields of its own, so only base state is copied.
        /// </summary>
        public override object Clone()
        {
            SDTCmdGetEcalCommand command = new SDTCmdGetEcalCommand();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }

    /// <summary>
    /// Sends an electrical offset calibration; its field order matches SDTCmdGetEcalResponse.
    /// </summary>
    public class SDTCmdSetEcalCommand : MercuryCommand, IMercuryCalibrationCommand, ISupportTimeApplied
    {
        /// <summary>
        /// With a response, the values, GUID and TimeApplied all come from that calibration, and
        /// the early return keeps a new GUID from replacing it. Without one, a fresh GUID is made,
        /// the three offsets stay 0 and TimeApplied stays default(DateTime).
        /// </summary>
        public SDTCmdSetEcalCommand(IMercuryCalibration response = null)
            : base(0x0301000Bu, InstrumentCommandType.Action, nameof(SDTCmdSetEcalCommand))
        {
            if (response != null)
            {
                InitWithCalibration(response);
                return;
            }

            GUID = Guid.NewGuid();
        }

        /// <summary>
        /// Only an SDTCmdGetEcalResponse is accepted; any other calibration type, or a null passed
        /// directly, fails the cast and throws ArgumentException.
        /// </summary>
        public void InitWithCalibration(IMercuryCalibration response)
        {
            SDTCmdGetEcalResponse calResponse = response as SDTCmdGetEcalResponse;
            if (calResponse == null)
            {
                throw new ArgumentException("WRONG CALIBRATION PASSED TO SDTCmdSetEcalCommand COMMAND!");
            }

            ReferenceTemperatureOffset = calResponse.ReferenceTemperatureOffset;
            DeltaTOffset = calResponse.DeltaTOffset;
            FurnaceTemperatureOffset = calResponse.FurnaceTemperatureOffset;
            GUID = calResponse.GUID;
            TimeApplied = calResponse.TimeApplied;
        }

        public Guid GUID { get; set; }

        public float ReferenceTemperatureOffset { get; set; }

        public float DeltaTOffset { get; set; }

        public float FurnaceTemperatureOffset { get; set; }

        public DateTime TimeApplied { get; set; }

        /// <summary>
        /// The payload follows the base header in a fixed order that the reply reader must match:
        /// the 16-byte GUID, then three 4-byte floats (reference offset, delta T offset, furnace
        /// offset). Version 1 therefore adds 28 bytes after the header, and version 2 or later adds
        /// 36.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(GUID.ToByteArray());
            writer.Write(ReferenceTemperatureOffset);
            writer.Write(DeltaTOffset);
            writer.Write(FurnaceTemperatureOffset);
            // Only instrument version 2 and above receive TimeApplied, as the 8-byte
            // DateTime.ToBinary value; older versions get no time field at all.
            if (instrumentVersion >= 2)
            {
                writer.Write(TimeApplied.ToBinary());
            }
        }

        public override string ToString()
        {
            return nameof(SDTCmdSetEcalCommand);
        }

        /// <summary>
        /// Every field is a value type, so the copy shares no state with the source.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdSetEcalCommand cmd = o as SDTCmdSetEcalCommand;
            CheckParameter.ForAsFailure(cmd);

            GUID = cmd.GUID;
            ReferenceTemperatureOffset = cmd.ReferenceTemperatureOffset;
            DeltaTOffset = cmd.DeltaTOffset;
            FurnaceTemperatureOffset = cmd.FurnaceTemperatureOffset;
            TimeApplied = cmd.TimeApplied;
        }

        /// <summary>
        /// The parameterless constructor gives the clone a new GUID, but CopyFrom then overwrites
        /// it, so the clone carries the source's GUID.
        /// </summary>
        public override object Clone()
        {
            SDTCmdSetEcalCommand clone = new SDTCmdSetEcalCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
