/*
 * Requests the standby humidity. It carries no payload of its own, and the GetProperty type and
 * sub-command id identify it.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Read request for the standby humidity; answered by SAGetStandbyHumidityResponse.
    /// </summary>
    public class SAGetStandbyHumidityCommand : MercuryCommand
    {
        public SAGetStandbyHumidityCommand()
            : base(SACommsSubCommandId.SAGetStandbyHumidityCommand, InstrumentCommandType.GetProperty, "SAGetStandbyHumidityCommand")
        {
        }

        public override string ToString()
        {
            return "SAGetStandbyHumidityCommand";
        }

        public override object Clone()
        {
            var copy = new SAGetStandbyHumidityCommand();
            // The new instance is type-checked against this one before the base state is copied.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
