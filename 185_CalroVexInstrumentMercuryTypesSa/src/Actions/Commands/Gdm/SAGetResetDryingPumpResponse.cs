/*
 * Carries the drying pump wear counter. ReadFromBinary decodes it, and CopyFrom and Clone
 * duplicate it.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// The drying pump wear counter.
    /// </summary>
    public class SAGetResetDryingPumpResponse : MercuryResponse
    {
        public SAGetResetDryingPumpResponse()
        {
            // parameterless constructor required by the command factory
        }

        /// <summary>
        /// Has a public setter and stays zero until it is assigned, read from binary or copied.
        /// </summary>
        public uint WearCounter { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Unsigned 32-bit little-endian value after the base part; the bytes 2C 01 00 00 read
            // as 300.
            WearCounter = reader.ReadUInt32();
        }

        public override string ToString()
        {
            return $"SAGetResetDryingPumpResponse: WearCounter: {WearCounter}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // A null as-cast result, from o being another type, is checked by ForAsFailure before
            // the field is copied.
            var castedO = o as SAGetResetDryingPumpResponse;
            CheckParameter.ForAsFailure(castedO);
            WearCounter = castedO.WearCounter;
        }

        public override object Clone()
        {
            var copy = new SAGetResetDryingPumpResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
