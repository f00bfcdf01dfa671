/*
 * Action command to reset the drying pump wear counter. It sends only what the base command
 * writes.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Resets the drying pump wear counter.
    /// </summary>
    public class SAResetDryingPumpCommand : MercuryCommand
    {
        public SAResetDryingPumpCommand()
            : base(SACommsSubCommandId.SAResetDryingPumpCommand, InstrumentCommandType.Action, "SAResetDryingPumpCommand")
        {
        }

        public override string ToString()
        {
            return "SAResetDryingPumpCommand";
        }

        public override object Clone()
        {
            var copy = new SAResetDryingPumpCommand();
            // A type check against this instance runs before the base state is copied into the new
            // one.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
