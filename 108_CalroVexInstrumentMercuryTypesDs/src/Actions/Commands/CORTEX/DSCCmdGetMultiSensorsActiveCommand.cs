using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// DSC Command that corresponds to CORTEX command DSCCmdGetMultiSensorsActiveCommand (16777250, 0x1000022)
    /// </summary>
    public class DSCCmdGetMultiSensorsActiveCommand : MercuryCommand
    {
        /// <summary>
        /// Construct the command. Initialize contents and command hash
        /// </summary>
        public DSCCmdGetMultiSensorsActiveCommand()
            : base(16777250u, InstrumentCommandType.GetProperty, "DSCCmdGetMultiSensorsActiveCommand")
        {

        }
        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            // This command sends only the standard header; its reply is read into
            // DSCCmdGetMultiSensorsActiveResponse.
            return "DSCCmdGetMultiSensorsActiveCommand";
        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            DSCCmdGetMultiSensorsActiveCommand newInstance = new DSCCmdGetMultiSensorsActiveCommand();
            // Clone checks that the new instance matches this command's type before copying the
            // base contents.
            CheckParameter.ForMismatchedType(newInstance, this, "newInstance");
            newInstance.CopyFrom(this);
            return newInstance;
        }
    }
}
