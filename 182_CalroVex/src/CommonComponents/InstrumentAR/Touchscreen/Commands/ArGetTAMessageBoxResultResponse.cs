/*
 * Reads a message box result: the optional version and sender header through ArGetMercuryResponse,
 * then one 32-bit State, shown by ToString as a number.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetTAMessageBoxResultResponse : ArGetMercuryResponse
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
            // Header fields are copied by the base before State, and Clone depends on this
            // override to carry State to the new instance.
            base.CopyFrom(o);

            CheckParameter.ForNull(o, nameof(o));
            var response = o as ArGetTAMessageBoxResultResponse;
            CheckParameter.ForAsFailure(response, nameof(response));

            State = response.State;
        }

        public override object Clone()
        {
            var clone = new ArGetTAMessageBoxResultResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
