using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// DSC Command that corresponds to CORTEX command DSCCmdGetInterpanFactorCommand (16777248, 0x1000020)
    /// </summary>
    public class DSCCmdGetInterpanFactorCommand : MercuryCommand
    {
        /// <summary>
        /// Construct the command. Initialize contents and command hash
        /// </summary>
        public DSCCmdGetInterpanFactorCommand()
            : base(16777248u, InstrumentCommandType.GetProperty, "DSCCmdGetInterpanFactorCommand")
        {

        }
        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            // This command sends only the standard header; its reply is read by
            // DSCCmdGetInterpanFactorResponse.
            return "DSCCmdGetInterpanFactorCommand";
        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            DSCCmdGetInterpanFactorCommand newInstance = new DSCCmdGetInterpanFactorCommand();
            // Clone checks that the new instance matches this command's type before copying the
            // base contents.
            CheckParameter.ForMismatchedType(newInstance, this, "newInstance");
            newInstance.CopyFrom(this);
            return newInstance;
        }
    }
}
