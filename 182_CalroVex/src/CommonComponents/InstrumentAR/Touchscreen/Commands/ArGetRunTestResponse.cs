/*
 * Reads the run-test answer: after the optional header, one 32-bit integer cast to RunTestAction,
 * whose enum name ToString returns.
 */
using System.IO;
using CalroVex.CommonComponents.General;


namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetRunTestResponse : ArGetMercuryResponse
    {
        public RunTestAction RunTestAction { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The cast does not check the value, so an integer with no matching RunTestAction
            // member is stored as is and ToString prints it as a number.
            RunTestAction = (RunTestAction) reader.ReadInt32();
        }
        
        public override string ToString()
        {
            return RunTestAction.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o, nameof(o));
            var response = o as ArGetRunTestResponse;
            CheckParameter.ForAsFailure(response, nameof(response));

            RunTestAction = response.RunTestAction;
        }

        public override object Clone()
        {
            var clone = new ArGetRunTestResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
