/*
 * Holds the reply to a get-stress-factor request. ReadFromBinary lets the base response read its
 * part of the payload first, then reads one 32-bit float as StressFactor. Clone builds a fresh
 * instance and fills it through CopyFrom.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The stress factor read from the instrument.
    /// </summary>
    public class TmaCmdGetStressFactorResponse : MercuryResponse
    {
        public TmaCmdGetStressFactorResponse()
        {
            // parameterless constructor required by the command factory
        }

        public float StressFactor { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Reads four bytes as a little-endian IEEE single, so this value must come right after
            // whatever the base read used up.
            StressFactor = reader.ReadSingle();
        }

        public override string ToString()
        {
            return $"TmaCmdGetStressFactorResponse: StressFactor: {StressFactor}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as TmaCmdGetStressFactorResponse;
            CheckParameter.ForAsFailure(castedO);
            StressFactor = castedO.StressFactor;
        }

        public override object Clone()
        {
            var copy = new TmaCmdGetStressFactorResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
