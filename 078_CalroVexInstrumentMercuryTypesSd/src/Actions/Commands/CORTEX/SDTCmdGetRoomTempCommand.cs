// The SDT cortex room temperature get command, written from its callers (SDTCortexNode,
// the SDT service page); its reply is SDTCmdGetRoomTempResponse.
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    /// <summary>
    /// Asks the instrument for the converted room temperature. The id is the substatus the SDT results file reads the room temperature record from.
    /// </summary>
    public class SDTCmdGetRoomTempCommand : MercuryCommand
    {
        public SDTCmdGetRoomTempCommand() : base(0x0300000Du, InstrumentCommandType.GetProperty, nameof(SDTCmdGetRoomTempCommand))
        { }

        public override string ToString()
        {
            return nameof(SDTCmdGetRoomTempCommand);
        }

        public override object Clone()
        {
            SDTCmdGetRoomTempCommand command = new SDTCmdGetRoomTempCommand();
            CheckParameter.ForMismatchedType(command, this);
            command.CopyFrom(this);
            return command;
        }
    }
}
