/*
 * Defines a get-property command with no payload of its own. Clone creates a new instance, checks
 * that its type matches this one, and copies state across through CopyFrom.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.GDM
{
    public class TGAGDMGetSourceOneGasCommand : MercuryCommand
    {

        public TGAGDMGetSourceOneGasCommand() : base(0x0101800A, InstrumentCommandType.GetProperty, "TGAGDMGetSourceOneGasCommand")
        {
        }
        public override string ToString()
        {
            string value = "TGAGDMGetSourceOneGasCommand";          
            return value;
        }

        public override object Clone()
        {
            TGAGDMGetSourceOneGasCommand clone = new TGAGDMGetSourceOneGasCommand();
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }
    }
}
