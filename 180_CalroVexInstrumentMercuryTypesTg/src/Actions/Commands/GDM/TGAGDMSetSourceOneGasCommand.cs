/*
 * Defines an action command that sends the source one gas setting to the instrument as one
 * unsigned 32-bit value. ToString names the selected gas, and CopyFrom and Clone keep copies in
 * step.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.GDM
{
    public class TGAGDMSetSourceOneGasCommand : MercuryCommand
    {

        public TGAGDMSetSourceOneGasCommand() : base(0x01018007, InstrumentCommandType.Action, "TGAGDMSetSourceOneGasCommand")
        {
        }

        public MercurySourceTwoGasType SourceOneSampleGas{ get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Only the gas value is written, with no base command data before it, so the payload
            // is exactly four bytes. The uint cast has the same bit width as the Int32 read in the
            // get response.
            writer.Write((uint)SourceOneSampleGas);
        }

        public override string ToString()
        {          
            string value = "Source One Gas Type = " + System.Enum.GetName(typeof(MercurySourceTwoGasType), SourceOneSampleGas);
            return value;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TGAGDMSetSourceOneGasCommand rhs = o as TGAGDMSetSourceOneGasCommand;
            CheckParameter.ForAsFailure(rhs);
            SourceOneSampleGas= rhs.SourceOneSampleGas;
        }

        public override object Clone()
        {
            TGAGDMSetSourceOneGasCommand clone = new TGAGDMSetSourceOneGasCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
