/*
 * Read request for the drying pump wear counter. It sends no payload beyond the base command, and
 * its id and GetProperty type select it.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Read request for the drying pump wear counter; answered by SAGetResetDryingPumpResponse.
    /// </summary>
    public class SAGetResetDryingPumpCommand : MercuryCommand
    {
        public SAGetResetDryingPumpCommand()
            : base(SACommsSubCommandId.SAGetResetDryingPumpCommand, InstrumentCommandType.GetProperty, "SAGetResetDryingPumpCommand")
        {
        }

        public override string ToString()
        {
            return "SAGetResetDryingPumpCommand";
        }

        public override object Clone()
        {
            var copy = new SAGetResetDryingPumpCommand();
            // The type check runs before CopyFrom fills the new instance from this one.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
