/*
 * Decodes the instrument's reply to the probe-type request. The base response reads its part of
 * the stream first, then one unsigned 32-bit word becomes ProbeType. CopyFrom and Clone carry that
 * value into a new instance.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The response carrying the probe type read from the instrument.
    /// </summary>
    public class TmaCmdGetProbeTypeResponse : MercuryResponse
    {
        /// <summary>
        /// ProbeType holds the enum's zero value until ReadFromBinary fills it.
        /// </summary>
        public TmaCmdGetProbeTypeResponse()
        {
            // dummy parameterless constructor required by command factory
        }

        /// <summary>
        /// Gets the received probe type
        /// </summary>
        public ProbeTypeEnum ProbeType { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The word is cast without a range check, so a value with no named member is kept and
            // shows as its number in ToString.
            ProbeType = (ProbeTypeEnum)reader.ReadUInt32();
        }

        public override string ToString()
        {
            return $"Probe Type Response: ProbeType: {ProbeType}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as TmaCmdGetProbeTypeResponse;
            CheckParameter.ForAsFailure(castedO);

            // This runs only after the type check above, so a wrong source type throws before
            // ProbeType changes.
            ProbeType = castedO.ProbeType;
        }

        public override object Clone()
        {
            var copy = new TmaCmdGetProbeTypeResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
