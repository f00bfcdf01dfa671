/*
 * Parses a reply that carries two 32-bit integers after the base class's part. CalAction is kept
 * as read, and TareGap is folded into a bool. CopyFrom and Clone carry both values.
 */
using System.IO;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetCalActionResponse : ArGetMercuryResponse
    {
        public int CalAction { get; set; }
        public bool TareGap { get; set; }  

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            CalAction = reader.ReadInt32();
            // Any non-zero integer counts as true, so 1 and 2 both give true and only 0 gives
            // false.
            TareGap = reader.ReadInt32() != 0;
        }

        public override string ToString()
        {
            return CalAction.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArGetCalActionResponse command = o as ArGetCalActionResponse;
            CheckParameter.ForAsFailure(command);

            CalAction = command.CalAction;
            TareGap = command.TareGap;
        }

        public override object Clone()
        {
            ArGetCalActionResponse clone = new ArGetCalActionResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
