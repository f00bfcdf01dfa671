/*
 * Decodes the reply that holds the initial sample length: after the base fields the payload is one
 * single-precision float, kept in InitalLengthMicroMeter, which CopyFrom and Clone duplicate.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The initial sample length in micrometres.
    /// </summary>
    public class TMACmdGetInitialLengthResponse : MercuryResponse
    {
        public TMACmdGetInitialLengthResponse()
        {
            // parameterless constructor required by the command factory
        }

        public float InitalLengthMicroMeter { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // ReadSingle takes four bytes as a little-endian IEEE 754 float, so the payload after
            // the base fields is exactly four bytes; if the stream ends early, the reader throws
            // EndOfStreamException.
            InitalLengthMicroMeter = reader.ReadSingle();
        }

        public override string ToString()
        {
            return $"TMACmdGetInitialLengthResponse: InitalLengthMicroMeter: {InitalLengthMicroMeter}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as TMACmdGetInitialLengthResponse;
            CheckParameter.ForAsFailure(castedO);
            InitalLengthMicroMeter = castedO.InitalLengthMicroMeter;
        }

        public override object Clone()
        {
            var copy = new TMACmdGetInitialLengthResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
