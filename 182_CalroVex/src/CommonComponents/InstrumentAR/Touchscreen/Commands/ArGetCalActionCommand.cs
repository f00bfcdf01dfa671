/*
 * Defines the Get-type Mercury command with code 0x0800013B. It carries no fields of its own, so
 * ToString gives a fixed name and Clone copies only base state through CopyFrom.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetCalActionCommand : MercuryCommand
    {
        public ArGetCalActionCommand()
            : base(0x0800013B, InstrumentCommandType.Get, "ArGetCalActionCommand")
        {
        }

        public override string ToString()
        {
            return "ArGetCalActionCommand";
        }

        public override object Clone()
        {
            ArGetCalActionCommand clone = new ArGetCalActionCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
