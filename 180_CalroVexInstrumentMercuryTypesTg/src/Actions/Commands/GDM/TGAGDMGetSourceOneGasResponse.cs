/*
 * Holds the source one gas setting returned by the instrument, decoded from one signed 32-bit
 * integer into the gas type enum, with CopyFrom and Clone giving value copies.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;


namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.GDM
{
    public class TGAGDMGetSourceOneGasResponse : MercuryResponse
    {
        public MercurySourceTwoGasType SourceOneSampleGas { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // No base read precedes this, so the gas value must be the first thing at the reader's
            // position. The cast keeps numbers that match no enum member.
            SourceOneSampleGas = (MercurySourceTwoGasType)(reader.ReadInt32());
        }

        public override string ToString()
        {
            // Enum.GetName returns null for a value with no named member, and the concatenation
            // then shows nothing after the equals sign.
            string value = "Source One Gas Type = " + System.Enum.GetName(typeof(MercurySourceTwoGasType), SourceOneSampleGas);
            return value;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TGAGDMGetSourceOneGasResponse rhs = o as TGAGDMGetSourceOneGasResponse;
            CheckParameter.ForAsFailure(rhs);
            SourceOneSampleGas = rhs.SourceOneSampleGas;
        }

        public override object Clone()
        {
            TGAGDMGetSourceOneGasResponse clone = new TGAGDMGetSourceOneGasResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
