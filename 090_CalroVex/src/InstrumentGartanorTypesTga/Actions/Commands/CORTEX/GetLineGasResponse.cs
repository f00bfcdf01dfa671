/*
 * Reply holding a line number and a gas id, read as two 4-byte integers after the base header.
 * Both have private setters, so only ReadFromBinary and CopyFrom can change them.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentGartanorTypesTga.Actions.Commands.CORTEX
{
    public class GetLineGasResponse : MercuryResponse
    {
        public int GasLine { get; private set; }

        public int GasId { get; private set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // GasLine comes before GasId in the stream; swapping the reads would swap the values.
            GasLine = reader.ReadInt32();
            GasId = reader.ReadInt32();
        }
        public override string ToString()
        {
            return $"GetLineGasResponse";
        }

        /// <summary>
        /// GasLine and GasId are copied along with the base values.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            CheckParameter.ForAsFailure(o as GetLineGasResponse);
            var other = (GetLineGasResponse)o;
            GasLine = other.GasLine;
            GasId = other.GasId;
        }
        public override object Clone()
        {
            var Clone = new GetLineGasResponse();
            Clone.CopyFrom(this);
            return Clone;
        }
    }
}
