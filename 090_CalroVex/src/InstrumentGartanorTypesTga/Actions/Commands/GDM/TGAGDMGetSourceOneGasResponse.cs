/*
 * Reply carrying one enum value, read as a 4-byte integer and cast to MercurySourceTwoGasType.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.GDM
{
    public class TGAGDMGetSourceOneGasResponse : MercuryResponse
    {

        public MercurySourceTwoGasType SourceOneSampleGas { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The cast accepts any integer, including values with no named member in the enum.
            SourceOneSampleGas = (MercurySourceTwoGasType)reader.ReadInt32();
        }

        #region Base Overrides

        // ReSharper disable once InconsistentNaming
        public override string ToString()
        {
            // Enum.GetName returns null for a value with no name, so such a value prints as the
            // label alone.
            return "Source One Gas Type = " + System.Enum.GetName(typeof(MercurySourceTwoGasType), SourceOneSampleGas);
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as TGAGDMGetSourceOneGasResponse);
            var source = o as TGAGDMGetSourceOneGasResponse;
            SourceOneSampleGas = source.SourceOneSampleGas;
        }
        public override object Clone()
        {
            var clone = new TGAGDMGetSourceOneGasResponse();
            clone.CopyFrom(this);
            return clone;
        }

        #endregion

    }
}
