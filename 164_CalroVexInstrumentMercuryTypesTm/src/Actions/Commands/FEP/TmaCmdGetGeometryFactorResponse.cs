/*
 * Decodes the geometry factor reply, which is one single-precision float after the base fields;
 * CopyFrom and Clone duplicate it.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The geometry factor read from the instrument.
    /// </summary>
    public class TmaCmdGetGeometryFactorResponse : MercuryResponse
    {
        public TmaCmdGetGeometryFactorResponse()
        {
            // parameterless constructor required by the command factory
        }

        public float GeometryFactor { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // ReadSingle consumes four bytes as a little-endian IEEE 754 float; if the stream ends
            // early, the reader throws EndOfStreamException.
            GeometryFactor = reader.ReadSingle();
        }

        public override string ToString()
        {
            return $"TmaCmdGetGeometryFactorResponse: GeometryFactor: {GeometryFactor}";
        }

        public override void CopyFrom(object o)
        {
            // Base state is copied first, then GeometryFactor is taken from the as-cast instance.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as TmaCmdGetGeometryFactorResponse;
            CheckParameter.ForAsFailure(castedO);
            GeometryFactor = castedO.GeometryFactor;
        }

        public override object Clone()
        {
            var copy = new TmaCmdGetGeometryFactorResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
