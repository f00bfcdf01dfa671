/*
 * Defines an autosampler query command with code 25 that adds no fields of its own and does not
 * override WriteToBinary, so its state is whatever the base command holds.
 */
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    public class MercuryCmdASGetEnabledCommand : MercuryCommand
    {
        public MercuryCmdASGetEnabledCommand() : base(25U, InstrumentCommandType.Query, "MercuryCmdASGetEnabledCommand")
        {
        }

        public override string ToString()
        {
            return "MercuryCmdASGetEnabledCommand";
        }

        /// <summary>
        /// Copies this command onto a new instance
        /// </summary>
        public override object Clone()
        {
            // Cloning starts from a fresh instance and relies on the base CopyFrom to carry over
            // the inherited command state.
            var mercuryCmdASGetEnabledCommand = new MercuryCmdASGetEnabledCommand();
            mercuryCmdASGetEnabledCommand.CopyFrom(this);
            return mercuryCmdASGetEnabledCommand;
        }
    }
}
