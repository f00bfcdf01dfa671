/*
 * Get request for a message box result with no fields of its own. The name passed to the base and
 * returned by ToString is the literal "ArGetMessageBoxResultCommand", not the class name, so logs
 * show that string.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetTAMessageBoxResultCommand : MercuryCommand 
    {
        public ArGetTAMessageBoxResultCommand() :
            base(134218034, InstrumentCommandType.Get, "ArGetMessageBoxResultCommand")
        {
        }

        public override string ToString()
        {
            return "ArGetMessageBoxResultCommand";
        }
        
        public override object Clone()
        {
            var clone = new ArGetTAMessageBoxResultCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
