/*
 * Decodes the preload force reply: one single-precision float, held in PreLoadForce, follows the
 * base fields, and CopyFrom and Clone duplicate it.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The preload force read from the instrument.
    /// </summary>
    public class TmaCmdGetPreloadForceResponse : MercuryResponse
    {
        public TmaCmdGetPreloadForceResponse()
        {
            // parameterless constructor required by the command factory
        }

        public float PreLoadForce { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Four little-endian bytes are read as an IEEE 754 float, so NaN or infinity bit
            // patterns come through as they are; nothing here checks the value.
            PreLoadForce = reader.ReadSingle();
        }

        public override string ToString()
        {
            return $"TmaCmdGetPreloadForceResponse: PreLoadForce: {PreLoadForce}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as TmaCmdGetPreloadForceResponse;
            CheckParameter.ForAsFailure(castedO);
            PreLoadForce = castedO.PreLoadForce;
        }

        public override object Clone()
        {
            // Clone relies on CopyFrom to carry both the base state and PreLoadForce.
            var copy = new TmaCmdGetPreloadForceResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
