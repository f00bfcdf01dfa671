/*
 * Get request asking for the warning display state; it has no fields of its own, so Clone only
 * rebuilds it through the constructor, which fixes id, Get type and name, and copies inherited
 * state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetWarningDisplayCommand : MercuryCommand 
    {
        public ArGetWarningDisplayCommand() :
            base(134218029, InstrumentCommandType.Get, nameof(ArGetWarningDisplayCommand))
        {
        }

        public override string ToString()
        {
            return nameof(ArGetWarningDisplayCommand);
        }

        public override object Clone()
        {
            var clone = new ArGetWarningDisplayCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
