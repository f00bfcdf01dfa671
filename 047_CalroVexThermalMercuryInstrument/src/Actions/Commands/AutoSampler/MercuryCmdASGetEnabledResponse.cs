/*
 * Holds the autosampler's enabled flag decoded from a binary reply, and supports copying and
 * cloning that flag along with the base response state.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler
{
    public class MercuryCmdASGetEnabledResponse : MercuryResponse
    {
        /// <summary>
        /// True for enabled; otherwise false
        /// </summary>
        public bool Enabled { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Reads exactly one 32-bit unsigned value; only the value 1 gives true, so 0, 2 or any
            // other number all give false.
            Enabled = reader.ReadUInt32() == 1U;
        }

        public override string ToString()
        {
            return "Autosampler Enabled Response  = " + Enabled;
        }

        public override void CopyFrom(object o)
        {
            // Base state is copied first, then the source is checked for null and for being this
            // response type before its flag is taken.
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            var mercuryCmdASGetEnabledResponse = o as MercuryCmdASGetEnabledResponse;
            CheckParameter.ForAsFailure(mercuryCmdASGetEnabledResponse, null);
            Enabled = mercuryCmdASGetEnabledResponse.Enabled;
        }

        public override object Clone()
        {
            var mercuryCmdASGetEnabledResponse = new MercuryCmdASGetEnabledResponse();
            mercuryCmdASGetEnabledResponse.CopyFrom(this);
            return mercuryCmdASGetEnabledResponse;
        }
    }
}
