/*
 * Sends a new standby gas 4 concentration to the instrument as an action command. The caller sets
 * StandbyGas4Conc, and WriteToBinary then emits it as the whole payload. CopyFrom and Clone
 * duplicate the value along with the base state.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.Thermal.Mercury.SA.Model.InstrumentService.InstrumentMercuryTypesSa.Actions.Commands.BlendingGDM
{
    public class SABGDMSetStandbyGas4ConCommand : MercuryCommand
    {
        // ------------------------------------------------------------
        public SABGDMSetStandbyGas4ConCommand()
            : base(50425867u, InstrumentCommandType.Action, "SABGDMSetStandbyGas4ConCommand")
        {
        }

        public float StandbyGas4Conc { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // BinaryWriter writes a float as four little-endian bytes; for example, 12.5f has the
            // IEEE 754 bits 0x41480000 and is stored low byte first.
            writer.Write(this.StandbyGas4Conc);
        }

        public override string ToString()
        {
            return "Standby Gas 4 conc = " + this.StandbyGas4Conc;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, null);
            // Direct cast: an argument of another type throws InvalidCastException.
            var p = (SABGDMSetStandbyGas4ConCommand)o;

            this.StandbyGas4Conc = p.StandbyGas4Conc;
        }

        public override object Clone()
        {
            var copy = new SABGDMSetStandbyGas4ConCommand();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
