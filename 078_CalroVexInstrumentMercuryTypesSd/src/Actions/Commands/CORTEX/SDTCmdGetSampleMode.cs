// The SDT cortex get command and reply named in the file name, written from their callers
// (SDTCortexNode, the SDT results file); the get id is the substatus the results file reads.
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Asks the instrument for the sample mode. The id is the substatus the SDT results file reads the sample mode from (CMD_GET_SAMPLE_MODE).
    /// </summary>
    public class SDTCmdGetSampleModeCommand : MercuryCommand
    {
        public SDTCmdGetSampleModeCommand() : base(0x03000010u, InstrumentCommandType.GetProperty, nameof(SDTCmdGetSampleModeCommand))
        { }

        public override string ToString()
        {
            return nameof(SDTCmdGetSampleModeCommand);
        }

        public override object Clone()
        {
            SDTCmdGetSampleModeCommand command = new SDTCmdGetSampleModeCommand();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }

    /// <summary>
    /// The instrument's reply with the sample mode: one Int32 (SampleModeEnum) after the response header.
    /// </summary>
    public class SDTCmdGetSampleModeResponse : MercuryResponse
    {
        public SampleModeEnum Mode { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            Mode = (SampleModeEnum)reader.ReadInt32();
        }

        public override string ToString()
        {
            return nameof(SDTCmdGetSampleModeResponse) + ": " + Mode;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdGetSampleModeResponse response = o as SDTCmdGetSampleModeResponse;
            CheckParameter.ForAsFailure(response);
            Mode = response.Mode;
        }

        public override object Clone()
        {
            SDTCmdGetSampleModeResponse response = new SDTCmdGetSampleModeResponse();
            response.CopyFrom(this);
            return response;
        }
    }
}
