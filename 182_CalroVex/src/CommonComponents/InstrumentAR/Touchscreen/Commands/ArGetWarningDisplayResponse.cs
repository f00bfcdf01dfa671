/*
 * Reads whether the warning window should be shown: the optional header, then a one-byte boolean.
 * ToString renders the flag as one of two window phrases.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;


namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetWarningDisplayResponse : ArGetMercuryResponse
    {
        public bool DoDisplay { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // ReadBoolean takes a single byte, so with the header the payload is 9 bytes; without
            // it the payload is 1 byte, which falls under the base's 8-byte test and leaves the
            // defaults.
            DoDisplay = reader.ReadBoolean();
        }
        
        public override string ToString()
        {
            return DoDisplay ? "Diplay window" : "Close window";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, nameof(o));
            var response = o as ArGetWarningDisplayResponse;
            CheckParameter.ForAsFailure(response, nameof(response));

            DoDisplay = response.DoDisplay;
        }

        public override object Clone()
        {
            var clone = new ArGetWarningDisplayResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
