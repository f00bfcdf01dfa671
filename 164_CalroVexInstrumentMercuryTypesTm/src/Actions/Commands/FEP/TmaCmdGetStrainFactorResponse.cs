/*
 * Holds the reply to a get-strain-factor request. ReadFromBinary lets the base response read its
 * part of the payload first, then reads one 32-bit float as StrainFactor. Clone builds a fresh
 * instance and fills it through CopyFrom.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The strain factor read from the instrument.
    /// </summary>
    public class TmaCmdGetStrainFactorResponse : MercuryResponse
    {
        public TmaCmdGetStrainFactorResponse()
        {
            // parameterless constructor required by the command factory
        }

        public float StrainFactor { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Reads four bytes as a little-endian IEEE single, so this value must come right after
            // whatever the base read used up.
            StrainFactor = reader.ReadSingle();
        }

        public override string ToString()
        {
            return $"TmaCmdGetStrainFactorResponse: StrainFactor: {StrainFactor}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as TmaCmdGetStrainFactorResponse;
            CheckParameter.ForAsFailure(castedO);
            StrainFactor = castedO.StrainFactor;
        }

        public override object Clone()
        {
            var copy = new TmaCmdGetStrainFactorResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
