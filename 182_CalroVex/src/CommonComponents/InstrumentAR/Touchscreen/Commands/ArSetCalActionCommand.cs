/*
 * Sends one 32-bit CalAction value after the base part. It uses code 0x0801013B, which is the Get
 * cal-action code 0x0800013B with the 0x00010000 bit set. CopyFrom and Clone carry CalAction, and
 * ToString appends it to the name, as in "ArSetCalActionCommand 3".
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArSetCalActionCommand : ArSetMercuryCommand
    {
        public int CalAction { get; set; }

        #region Constructor

        public ArSetCalActionCommand()
            : base(0x0801013B,
                  InstrumentCommandType.None,
                  "ArSetCalActionCommand")
        {
        }
        #endregion

        #region Overrides
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // BinaryWriter writes this as a 4-byte little-endian int, the same width with which
            // ArGetCalActionResponse reads CalAction.
            writer.Write(CalAction);
        }


        public override string ToString()
        {
            return "ArSetCalActionCommand " + CalAction.ToString();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            ArSetCalActionCommand command = o as ArSetCalActionCommand;
            CheckParameter.ForAsFailure(command);

            CalAction = command.CalAction;
        }

        public override object Clone()
        {
            ArSetCalActionCommand clone = new ArSetCalActionCommand();
            clone.CopyFrom(this);
            return clone;
        }
        #endregion
    }
}
