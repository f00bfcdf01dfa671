/*
 * Decodes the instrument's reply to a cooler type request. The factory builds it with the
 * parameterless constructor, and ReadFromBinary fills CoolerType from the stream. CopyFrom and
 * Clone duplicate it field by field.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP
{
    /// <summary>
    /// The cooler type read from the instrument, as a 32-bit value like the probe type.
    /// </summary>
    public class TMACmdGetCoolerTypeResponse : MercuryResponse
    {
        public TMACmdGetCoolerTypeResponse()
        {
            // parameterless constructor required by the command factory
        }

        public MercuryTMACoolerTypeEnum CoolerType { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // After the base fields, four bytes are read as a little-endian unsigned word; the
            // enum cast does not check the value, so an unknown code stays a bare number.
            CoolerType = (MercuryTMACoolerTypeEnum)reader.ReadUInt32();
        }

        public override string ToString()
        {
            return $"TMACmdGetCoolerTypeResponse: CoolerType: {CoolerType}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            var castedO = o as TMACmdGetCoolerTypeResponse;
            CheckParameter.ForAsFailure(castedO);
            CoolerType = castedO.CoolerType;
        }

        public override object Clone()
        {
            var copy = new TMACmdGetCoolerTypeResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
