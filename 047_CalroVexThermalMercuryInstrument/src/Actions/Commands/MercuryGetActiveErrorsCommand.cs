/*
 * Get-only request for the instrument's active errors. It has no properties, so Clone needs only a
 * new instance plus CopyFrom for base state, and ToString returns the class name.
 */
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercuryGetActiveErrorsCommand : MercuryCommand
    {
        public MercuryGetActiveErrorsCommand() : base(GenericCommands.MercuryGetActiveErrorsCommand, InstrumentCommandType.GetOnly, nameof(MercuryGetActiveErrorsCommand))
        {
        }

        public override string ToString()
        {
            return $"{nameof(MercuryGetActiveErrorsCommand)}";
        }

        public override object Clone()
        {
            var clonedCommand = new MercuryGetActiveErrorsCommand();
            clonedCommand.CopyFrom(this);

            return clonedCommand;
        }
    }
}
