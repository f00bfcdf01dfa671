// The SDT cortex soft temperature limit commands and reply named in the file name, written from
// their caller (SDTCortexNode); the get/set ids (0x03000012/0x03010012) are of our own choosing,
// the next free SDT cortex ids.
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Sets both soft temperature limits; low then high go out as floats after the base command data.
    /// </summary>
    public class SDTCmdSetSoftTempLimits : MercuryCommand
    {
        public SDTCmdSetSoftTempLimits() : base(0x03010012u, InstrumentCommandType.Action, nameof(SDTCmdSetSoftTempLimits))
        { }

        public float Low { get; set; }

        public float High { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            writer.Write(Low);
            writer.Write(High);
        }

        public override string ToString()
        {
            return nameof(SDTCmdSetSoftTempLimits) + ": " + Low + " - " + High;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdSetSoftTempLimits cmd = o as SDTCmdSetSoftTempLimits;
            CheckParameter.ForAsFailure(cmd);
            Low = cmd.Low;
            High = cmd.High;
        }

        public override object Clone()
        {
            SDTCmdSetSoftTempLimits clone = new SDTCmdSetSoftTempLimits();
            clone.CopyFrom(this);
            return clone;
        }
    }

    /// <summary>
    /// Asks the instrument for its soft temperature limits; the reply is SDTCmdGetSoftTempLimitsResponse.
    /// </summary>
    public class SDTCmdGetSoftTempLimits : MercuryCommand
    {
        public SDTCmdGetSoftTempLimits() : base(0x03000012u, InstrumentCommandType.GetProperty, nameof(SDTCmdGetSoftTempLimits))
        { }

        public override string ToString()
        {
            return nameof(SDTCmdGetSoftTempLimits);
        }

        public override object Clone()
        {
            SDTCmdGetSoftTempLimits command = new SDTCmdGetSoftTempLimits();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }

    /// <summary>
    /// The instrument's reply with the soft temperature limits: low then high as floats after the
    /// response header, in the order SDTCmdSetSoftTempLimits writes them.
    /// </summary>
    public class SDTCmdGetSoftTempLimitsResponse : MercuryResponse
    {
        public float Low { get; set; }

        public float High { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            Low = reader.ReadSingle();
            High = reader.ReadSingle();
        }

        public override string ToString()
        {
            return nameof(SDTCmdGetSoftTempLimitsResponse) + ": " + Low + " - " + High;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdGetSoftTempLimitsResponse response = o as SDTCmdGetSoftTempLimitsResponse;
            CheckParameter.ForAsFailure(response);
            Low = response.Low;
            High = response.High;
        }

        public override object Clone()
        {
            SDTCmdGetSoftTempLimitsResponse response = new SDTCmdGetSoftTempLimitsResponse();
            response.CopyFrom(this);
            return response;
        }
    }
}
