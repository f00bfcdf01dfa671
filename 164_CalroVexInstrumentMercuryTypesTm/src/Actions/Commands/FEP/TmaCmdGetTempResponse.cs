/*
 * Decodes the reply to the standby-temperature request. After the base response has read its part,
 * one 4-byte single-precision value becomes StandByTemp. CopyFrom and Clone carry that value into
 * a new instance.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The response carrying the standby temperature read from the instrument.
    /// </summary>
    public class TmaCmdGetTempResponse : MercuryResponse
    {
        public TmaCmdGetTempResponse()
        {
            // dummy parameterless constructor required by command factory
        }

        /// <summary>
        /// Gets the received standby temperature
        /// </summary>
        public float StandByTemp { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // BinaryReader reads the float little-endian. A stream that ends before four bytes
            // throws EndOfStreamException and leaves StandByTemp unchanged.
            StandByTemp = reader.ReadSingle();
        }

        public override string ToString()
        {
            return $"Set StandBy Temp Response: StandByTemp: {StandByTemp}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as TmaCmdGetTempResponse;
            CheckParameter.ForAsFailure(castedO);

            // This is assigned only after the type check above, so a wrong source type throws
            // before this instance's temperature changes.
            StandByTemp = castedO.StandByTemp;
        }

        public override object Clone()
        {
            var copy = new TmaCmdGetTempResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
