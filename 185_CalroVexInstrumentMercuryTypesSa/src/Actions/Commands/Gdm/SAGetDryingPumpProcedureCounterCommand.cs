/*
 * Defines the request for the drying pump procedure counter. It has no fields of its own and is
 * identified by its sub-command id, the GetProperty type and its name. Cloning creates a new
 * instance, checks that its type matches and copies the base state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Read request for the drying pump procedure counter; answered by SAGetDryingPumpProcedureCounterResponse.
    /// </summary>
    public class SAGetDryingPumpProcedureCounterCommand : MercuryCommand
    {
        public SAGetDryingPumpProcedureCounterCommand()
            : base(SACommsSubCommandId.SAGetDryingPumpProcedureCounterCommand, InstrumentCommandType.GetProperty, "SAGetDryingPumpProcedureCounterCommand")
        {
        }

        public override string ToString()
        {
            return "SAGetDryingPumpProcedureCounterCommand";
        }

        public override object Clone()
        {
            var copy = new SAGetDryingPumpProcedureCounterCommand();
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
