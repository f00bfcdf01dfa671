/*
 * Asks for the makeup pump procedure counter with no payload of its own. The reply type is
 * SAGetMakeupPumpProcedureCounterResponse, and Clone copies only the base command state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Read request for the makeup pump procedure counter; answered by SAGetMakeupPumpProcedureCounterResponse.
    /// </summary>
    public class SAGetMakeupPumpProcedureCounterCommand : MercuryCommand
    {
        public SAGetMakeupPumpProcedureCounterCommand()
            : base(SACommsSubCommandId.SAGetMakeupPumpProcedureCounterCommand, InstrumentCommandType.GetProperty, "SAGetMakeupPumpProcedureCounterCommand")
        {
        }

        public override string ToString()
        {
            return "SAGetMakeupPumpProcedureCounterCommand";
        }

        public override object Clone()
        {
            var copy = new SAGetMakeupPumpProcedureCounterCommand();
            // The instances are compared before the base state is copied into the new one.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
