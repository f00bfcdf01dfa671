/*
 * Parameterless GetProperty request identified only by code 0x200001A; it adds no fields to the
 * base command.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{
    public class GetGasTypeTableCommand : MercuryCommand
    {

        public GetGasTypeTableCommand()
            : base(0x200001A, InstrumentCommandType.GetProperty, "GetGasTypeTableCommand") { }

        public override string ToString()
        {
            return "GetGasTypeTableCommand";
        }

        /// <summary>
        /// The base CopyFrom is enough for the clone because this class declares no state of its
        /// own.
        /// </summary>
        public override object Clone()
        {
            var Clone = new GetGasTypeTableCommand();
            CheckParameter.ForMismatchedType(Clone, this);
            Clone.CopyFrom(this);
            return Clone;
        }


    }   //  End of class GetGasTypeTableCommand

}       //  End of namespace
