// The SDT cortex get command and reply named in the file name, written from their callers
// (SDTCortexNode, the SDT results file); the get id is the substatus the results file reads.
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Asks the instrument for the thermocouple type. The id is the substatus the SDT results file reads the thermocouple type from.
    /// </summary>
    public class SDTCmdGetThermocoupleTypeCommand : MercuryCommand
    {
        public SDTCmdGetThermocoupleTypeCommand() : base(0x03000002u, InstrumentCommandType.GetProperty, nameof(SDTCmdGetThermocoupleTypeCommand))
        { }

        public override string ToString()
        {
            return nameof(SDTCmdGetThermocoupleTypeCommand);
        }

        public override object Clone()
        {
            SDTCmdGetThermocoupleTypeCommand command = new SDTCmdGetThermocoupleTypeCommand();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }

    /// <summary>
    /// The instrument's reply with the thermocouple type: one Int32 (MercuryThermocoupleTypeEnum) after the response header.
    /// </summary>
    public class SDTCmdGetThermocoupleTypeResponse : MercuryResponse
    {
        public MercuryThermocoupleTypeEnum ThermocoupleType { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            ThermocoupleType = (MercuryThermocoupleTypeEnum)reader.ReadInt32();
        }

        public override string ToString()
        {
            return nameof(SDTCmdGetThermocoupleTypeResponse) + ": " + ThermocoupleType;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SDTCmdGetThermocoupleTypeResponse response = o as SDTCmdGetThermocoupleTypeResponse;
            CheckParameter.ForAsFailure(response);
            ThermocoupleType = response.ThermocoupleType;
        }

        public override object Clone()
        {
            SDTCmdGetThermocoupleTypeResponse response = new SDTCmdGetThermocoupleTypeResponse();
            response.CopyFrom(this);
            return response;
        }
    }
}
