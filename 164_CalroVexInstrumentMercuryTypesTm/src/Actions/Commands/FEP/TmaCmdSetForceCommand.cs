using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The TMA FEP set-force command. The FEP node only registers it (with no reply); no caller
    /// sets a field of it, so it carries none.
    /// </summary>
    public class TmaCmdSetForceCommand : MercuryCommand
    {
        public TmaCmdSetForceCommand()
            : base(TMACommsSubCommandId.TmaCmdSetForceCommand, InstrumentCommandType.Action, nameof(TmaCmdSetForceCommand))
        {
        }

        public override string ToString()
        {
            return nameof(TmaCmdSetForceCommand);
        }

        public override object Clone()
        {
            var command = new TmaCmdSetForceCommand();
            command.CopyFrom(this);
            return command;
        }
    }
}
