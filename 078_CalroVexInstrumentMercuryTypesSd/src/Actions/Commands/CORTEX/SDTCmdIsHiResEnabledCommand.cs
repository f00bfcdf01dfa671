/*
 * Builds a get-property request with the fixed code 0x02000011u and no payload of its own. Clone
 * makes a new instance, checks its type against this one, then copies base state into it.
 */
using CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX
{
    public class SDTCmdIsHiResEnabledCommand : MercuryCommand
    {
        public SDTCmdIsHiResEnabledCommand()
            : base(0x02000011u, InstrumentCommandType.GetProperty, "SDTCmdIsHiResEnabledCommand")
        {
        }

        public override string ToString()
        {
            return "SDTCmdIsHiResEnabledCommand";
        }

        public override object Clone()
        {
            SDTCmdIsHiResEnabledCommand clone = new SDTCmdIsHiResEnabledCommand();
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }
    }
}
