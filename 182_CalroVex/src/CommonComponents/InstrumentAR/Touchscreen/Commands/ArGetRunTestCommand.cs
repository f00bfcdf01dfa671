/*
 * Get request for the run-test state carrying no fields of its own; the constructor fixes its id,
 * Get type and name, and Clone rebuilds through that constructor before copying inherited state.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetRunTestCommand : MercuryCommand 
    {
        public ArGetRunTestCommand() :
            base(134218032, InstrumentCommandType.Get, nameof(ArGetRunTestCommand))
        {
        }

        public override string ToString()
        {
            return nameof(ArGetRunTestCommand);
        }

        public override object Clone()
        {
            var clone = new ArGetRunTestCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
