/*
 * Pairs a get-property command with no payload with the response that carries the initial weight,
 * read as one 64-bit double after the base response data. Clone creates a new instance and fills
 * it through CopyFrom, so copies stay in step.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    public class TGACmdGetInitialWeightCommand: MercuryCommand
    {
        public TGACmdGetInitialWeightCommand():
            base(0x0200000A, InstrumentCommandType.GetProperty, "TGACmdGetInitialWeightCommand")
        {
        }

        public override string ToString()
        {
            return "TGACmdGetInitialWeightCommand";
        }

        public override object Clone()
        {
            TGACmdGetInitialWeightCommand clone = new TGACmdGetInitialWeightCommand();
            // Compares the runtime types of the new object and this one before copying state.
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }
    }

    public class TGACmdGetInitialWeightResponse : MercuryResponse
    {
        public double Weight_mg { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Eight bytes are read as an IEEE double and stored without conversion; the property
            // name gives milligrams as the unit.
            Weight_mg = reader.ReadDouble();
        }

        public override string ToString()
        {
            return "TGACmdGetInitialWeightResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TGACmdGetInitialWeightResponse rhs = o as TGACmdGetInitialWeightResponse;
            CheckParameter.ForAsFailure(rhs);
            Weight_mg = rhs.Weight_mg;
        }

        public override object Clone()
        {
            TGACmdGetInitialWeightResponse clone = new TGACmdGetInitialWeightResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }

}
