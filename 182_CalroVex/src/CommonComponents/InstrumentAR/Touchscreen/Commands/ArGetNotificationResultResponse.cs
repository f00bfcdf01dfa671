/*
 * Reads a notification result: the optional header via ArGetMercuryResponse, then a single 32-bit
 * State, which ToString prints as a plain number.
 */
using System.IO;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetNotificationResultResponse : ArGetMercuryResponse
    {
        public int State { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            State = reader.ReadInt32();
        }

        public override string ToString()
        {
            return State.ToString();
        }

        public override void CopyFrom(object o)
        {
            // The base copies Sender and MessageBoxVersion first; this override then checks the
            // object is the same response type and adds State, which Clone relies on to produce a
            // full copy.
            base.CopyFrom(o);

            CheckParameter.ForNull(o, nameof(o));
            var response = o as ArGetNotificationResultResponse;
            CheckParameter.ForAsFailure(response, nameof(response));

            State = response.State;
        }

        public override object Clone()
        {
            var clone = new ArGetNotificationResultResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
