/*
 * Wraps one balance state value read from the instrument's binary status, with text output,
 * copying and cloning built on CopyFrom.
 */
using System.IO;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class MercuryIdleWeightStatus : MercuryStatus
    {
        public BalanceStates BalanceState { get; set; }

        public MercuryIdleWeightStatus() : base(50466827u, "MercuryIdleWeightStatus")
        {
        }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The whole payload is one 4-byte unsigned value cast to BalanceStates, read without
            // calling base.ReadFromBinary.
            BalanceState = (BalanceStates)reader.ReadUInt32();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // The output is the label, the enum name and a trailing newline, for example Balance
            // Status: followed by the state name.
            sb.AppendFormat("Balance Status: " + BalanceState.ToString());
            sb.AppendLine();
            return sb.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, nameof(o));

            MercuryIdleWeightStatus status = o as MercuryIdleWeightStatus;
            CheckParameter.ForAsFailure(status, nameof(o));

            BalanceState = status.BalanceState;
        }

        public override object Clone()
        {
            // CopyFrom copies the base state and then BalanceState into the new instance.
            MercuryIdleWeightStatus newStatus = new MercuryIdleWeightStatus();
            newStatus.CopyFrom(this);
            return newStatus;
        }
    }
}
