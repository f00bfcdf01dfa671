/*
 * Get request with no payload fields of its own, built from the fixed id, Get type and class name
 * passed to MercuryCommand. Clone builds a fresh instance so the constructor supplies those
 * values, then the inherited CopyFrom copies state from the original.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands
{
    public class ArGetGapSettingStatusFormCommand : MercuryCommand 
    {
        public ArGetGapSettingStatusFormCommand() :
            base(134218036, InstrumentCommandType.Get, nameof(ArGetGapSettingStatusFormCommand))
        {
        }

        public override string ToString()
        {
            return nameof(ArGetGapSettingStatusFormCommand);
        }
        
        public override object Clone()
        {
            var clone = new ArGetGapSettingStatusFormCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
