/*
 * Holds the instrument's reply to the balance purge flow rate request: one float, read from the
 * binary reply after the fields the base response reads, and copied field by field when the
 * response is cloned.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// The balance purge flow rate, a single-precision value like SAGetTotalGasFlowRateResponse.
    /// </summary>
    public class SAGetBalancePurgeFlowRateResponse : MercuryResponse
    {
        public SAGetBalancePurgeFlowRateResponse()
        {
            // parameterless constructor required by the command factory
        }

        public float FlowRate { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // This read comes after base.ReadFromBinary because the flow rate follows the base
            // fields in the stream; ReadSingle takes the next four bytes as a little-endian IEEE
            // float.
            FlowRate = reader.ReadSingle();
        }

        public override string ToString()
        {
            return $"SAGetBalancePurgeFlowRateResponse: FlowRate: {FlowRate}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            // base.CopyFrom runs first, and o is then checked for null and for being this type
            // before FlowRate is read from it.
            CheckParameter.ForNull(o);
            var castedO = o as SAGetBalancePurgeFlowRateResponse;
            CheckParameter.ForAsFailure(castedO);
            FlowRate = castedO.FlowRate;
        }

        public override object Clone()
        {
            var copy = new SAGetBalancePurgeFlowRateResponse();
            // The copy is built through CopyFrom, so the base fields and FlowRate are both carried
            // over.
            copy.CopyFrom(this);
            return copy;
        }
    }
}
