/*
 * Action command to reset the makeup pump wear counter. It adds no bytes beyond the base command.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Resets the makeup pump wear counter.
    /// </summary>
    public class SAResetMakeupPumpCommand : MercuryCommand
    {
        public SAResetMakeupPumpCommand()
            : base(SACommsSubCommandId.SAResetMakeupPumpCommand, InstrumentCommandType.Action, "SAResetMakeupPumpCommand")
        {
        }

        public override string ToString()
        {
            return "SAResetMakeupPumpCommand";
        }

        public override object Clone()
        {
            var copy = new SAResetMakeupPumpCommand();
            // The new instance is type-checked against this one before CopyFrom runs.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
