/*
 * Action command that pulses the makeup pump output. It carries no payload; only the id and Action
 * type passed to the base distinguish it.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Pulses the makeup pump output.
    /// </summary>
    public class SAPulseMakeupOutputCommand : MercuryCommand
    {
        public SAPulseMakeupOutputCommand()
            : base(SACommsSubCommandId.SAPulseMakeupOutputCommand, InstrumentCommandType.Action, "SAPulseMakeupOutputCommand")
        {
        }

        public override string ToString()
        {
            return "SAPulseMakeupOutputCommand";
        }

        public override object Clone()
        {
            var copy = new SAPulseMakeupOutputCommand();
            // The two instances are type-checked before the base state is copied across.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
