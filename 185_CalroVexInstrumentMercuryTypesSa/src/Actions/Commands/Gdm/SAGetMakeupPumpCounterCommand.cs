/*
 * Asks the instrument for the makeup pump wear counter. It adds no payload of its own, so the
 * sub-command id and the GetProperty type given to the base are what distinguish it.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Read request for the makeup pump wear counter; answered by SAGetMakeupPumpCounterResponse.
    /// </summary>
    public class SAGetMakeupPumpCounterCommand : MercuryCommand
    {
        public SAGetMakeupPumpCounterCommand()
            : base(SACommsSubCommandId.SAGetMakeupPumpCounterCommand, InstrumentCommandType.GetProperty, "SAGetMakeupPumpCounterCommand")
        {
        }

        public override string ToString()
        {
            return "SAGetMakeupPumpCounterCommand";
        }

        public override object Clone()
        {
            var copy = new SAGetMakeupPumpCounterCommand();
            // ForMismatchedType compares the new instance with this one before CopyFrom brings the
            // base command's state across.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
