/*
 * Holds the makeup pump procedure counter from the instrument's reply. ReadFromBinary fills it,
 * and CopyFrom and Clone duplicate it for callers.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Gdm
{
    /// <summary>
    /// Answer to SAGetMakeupPumpProcedureCounterCommand.
    /// </summary>
    public class SAGetMakeupPumpProcedureCounterResponse : MercuryResponse
    {
        public SAGetMakeupPumpProcedureCounterResponse()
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
            // Four bytes, little-endian unsigned, follow the base part; a truncated reply makes
            // BinaryReader throw EndOfStreamException.
            ProcedureWearCounter = reader.ReadUInt32();
        }

        public override string ToString()
        {
            return $"SAGetMakeupPumpProcedureCounterResponse: {ProcedureWearCounter}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // When o is another type the as-cast gives null, which ForAsFailure checks before the
            // counter is copied.
            var castedO = o as SAGetMakeupPumpProcedureCounterResponse;
            CheckParameter.ForAsFailure(castedO);
            ProcedureWearCounter = castedO.ProcedureWearCounter;
        }

        public override object Clone()
        {
            var copy = new SAGetMakeupPumpProcedureCounterResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
