/*
 * Holds the drying pump procedure counter that the instrument returns. ReadFromBinary fills it
 * from the reply bytes, and CopyFrom and Clone let callers get their own copy.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Answer to SAGetDryingPumpProcedureCounterCommand.
    /// </summary>
    public class SAGetDryingPumpProcedureCounterResponse : MercuryResponse
    {
        /// <summary>
        /// ProcedureWearCounter stays zero until ReadFromBinary or CopyFrom sets it.
        /// </summary>
        public SAGetDryingPumpProcedureCounterResponse()
        {
            // parameterless constructor required by the command factory
        }

        /// <summary>
        /// The number of procedures the pump has run.
        /// </summary>
        public uint ProcedureWearCounter { get; private set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The counter is four bytes read as little-endian unsigned, taken after whatever the
            // base read consumed; a reply that is too short makes BinaryReader throw
            // EndOfStreamException.
            ProcedureWearCounter = reader.ReadUInt32();
        }

        public override string ToString()
        {
            return $"SAGetDryingPumpProcedureCounterResponse: {ProcedureWearCounter}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // The as-cast yields null when o is another type, and ForAsFailure checks that result
            // before the counter is read from it.
            var castedO = o as SAGetDryingPumpProcedureCounterResponse;
            CheckParameter.ForAsFailure(castedO);
            ProcedureWearCounter = castedO.ProcedureWearCounter;
        }

        public override object Clone()
        {
            var copy = new SAGetDryingPumpProcedureCounterResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
