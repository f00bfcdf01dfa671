// The SDT cortex get command and reply named in the file name, written from their callers
// (SDTCortexNode, the SDT results file); the get id is of our own choosing (a free SDT cortex get id).
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Asks the instrument for the exotherm direction. The id is of our own choosing (GetSubstatusEnum.ExothermDirection of the SDT results file).
    /// </summary>
    public class SDTCmdGetExothermDownCommand : MercuryCommand
    {
        public SDTCmdGetExothermDownCommand() : base(0x03000003u, InstrumentCommandType.GetProperty, nameof(SDTCmdGetExothermDownCommand))
        { }

        public override string ToString()
        {
            return nameof(SDTCmdGetExothermDownCommand);
        }

        public override object Clone()
        {
            SDTCmdGetExothermDownCommand command = new SDTCmdGetExothermDownCommand();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }

    /// <summary>
    /// The instrument's reply with the exotherm direction: one Int32 (MercuryExothermDirectionEnum) after the response header.
    /// </summary>
    public class SDTCmdGetExothermDownResponse : MercuryResponse
    {
        public MercuryExothermDirectionEnum ExothermDirection { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            ExothermDirection = (MercuryExothermDirectionEnum)reader.ReadInt32();
        }

        public override string ToString()
        {
            return nameof(SDTCmdGetExothermDownResponse) + ": " + ExothermDirection;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdGetExothermDownResponse response = o as SDTCmdGetExothermDownResponse;
            CheckParameter.ForAsFailure(response);
            ExothermDirection = response.ExothermDirection;
        }

        public override object Clone()
        {
            SDTCmdGetExothermDownResponse response = new SDTCmdGetExothermDownResponse();
            response.CopyFrom(this);
            return response;
        }
    }
}
