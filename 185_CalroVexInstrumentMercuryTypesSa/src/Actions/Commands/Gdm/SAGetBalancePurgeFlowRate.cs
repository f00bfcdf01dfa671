/*
 * Defines the request that asks the instrument for the balance purge flow rate. It carries no data
 * of its own, only the sub-command id, the GetProperty command type and its name, all fixed in the
 * constructor.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Read request for the balance purge flow rate; answered by SAGetBalancePurgeFlowRateResponse.
    /// </summary>
    public class SAGetBalancePurgeFlowRate : MercuryCommand
    {
        public SAGetBalancePurgeFlowRate()
            : base(SACommsSubCommandId.SAGetBalancePurgeFlowRate, InstrumentCommandType.GetProperty, "SAGetBalancePurgeFlowRate")
        {
        }

        public override string ToString()
        {
            return "SAGetBalancePurgeFlowRate";
        }

        public override object Clone()
        {
            var copy = new SAGetBalancePurgeFlowRate();
            // CopyFrom runs only after the type check on the new copy and this instance.
            CheckParameter.ForMismatchedType(copy, this);
            copy.CopyFrom(this);
            return copy;
        }
    }
}
