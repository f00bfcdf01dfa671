/*
 * Holds the balance flow rate returned by the instrument as one 32-bit float, with CopyFrom and
 * Clone giving value copies of it.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.GDM
{
    public class TGAGDMGetBalanceFlowRateResponse : MercuryResponse
    {
        public float FlowRate { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The float is taken straight from the reader's current position, with no base
            // response read before it, so the reader must already be at the flow rate.
            FlowRate = reader.ReadSingle();
        }

        public override string ToString()
        {
            return ("Balance Response FlowRate = " + FlowRate);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TGAGDMGetBalanceFlowRateResponse rhs = o as TGAGDMGetBalanceFlowRateResponse;
            CheckParameter.ForAsFailure(rhs);
            FlowRate = rhs.FlowRate;
        }

        public override object Clone()
        {
            TGAGDMGetBalanceFlowRateResponse clone = new TGAGDMGetBalanceFlowRateResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }

}
