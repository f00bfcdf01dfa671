/*
 * Holds the reply to the idle weight state query: after the base class reads its part of the
 * stream, one unsigned 32-bit value is read and cast to BalanceStates. CopyFrom copies that single
 * field after the base copy, and Clone relies on CopyFrom, so both must stay in step with
 * ReadFromBinary.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{
    using System.IO;
    using System.Text;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;
    using CalroVex.Thermal.Mercury.InstrumentSupport;

    public class TGATransducerGetIdleWeightStateResponse : MercuryResponse
    {
        public BalanceStates BalanceState { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The enum cast does no range check, so an unknown number is kept as an unnamed
            // BalanceStates value.
            this.BalanceState = (BalanceStates)reader.ReadUInt32();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Balance State: {0}", this.BalanceState);
            sb.AppendLine();
            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            TGATransducerGetIdleWeightStateResponse src = o as TGATransducerGetIdleWeightStateResponse;
            CheckParameter.ForAsFailure(src, null);
            this.BalanceState = src.BalanceState;
        }

        public override object Clone()
        {
            TGATransducerGetIdleWeightStateResponse diagResponse = new TGATransducerGetIdleWeightStateResponse();
            diagResponse.CopyFrom(this);
            return diagResponse;
        }

    }

}
