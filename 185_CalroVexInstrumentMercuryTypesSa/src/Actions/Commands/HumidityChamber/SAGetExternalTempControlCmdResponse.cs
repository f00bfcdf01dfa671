/*
 * Carries the external temperature control state from the instrument's reply. ReadFromBinary
 * decodes it as a 32-bit word, and CopyFrom and Clone duplicate it.
 */
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSa.Actions.Commands.HumidityChamber
{
    /// <summary>
    /// Answer to SAGetExternalTempControlCmd: 1 when the instrument is under external temperature control, 0 in normal mode.
    /// </summary>
    public class SAGetExternalTempControlCmdResponse : MercuryResponse
    {
        public SAGetExternalTempControlCmdResponse()
        {
            // parameterless constructor required by the command factory
        }

        /// <summary>
        /// Kept as the full unsigned word; nothing here limits it to 0 or 1, so any other value
        /// read is stored unchanged.
        /// </summary>
        public uint State { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // Four little-endian bytes after the base part; 01 00 00 00 reads as 1.
            State = reader.ReadUInt32();
        }

        public override string ToString()
        {
            return $"SAGetExternalTempControlCmdResponse: State: {State}";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            // If o is another type the cast is null, which ForAsFailure checks before State is
            // copied.
            var castedO = o as SAGetExternalTempControlCmdResponse;
            CheckParameter.ForAsFailure(castedO);
            State = castedO.State;
        }

        public override object Clone()
        {
            var copy = new SAGetExternalTempControlCmdResponse();
            copy.CopyFrom(this);
            return copy;
        }
    }
}
