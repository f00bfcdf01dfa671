using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// DSC Command that corresponds to CORTEX command DSCCmdGetWaitForCoolerReadiness (16777233, 0x1000011)
    /// </summary>
    public class DSCCmdGetWaitForCoolerReadiness : MercuryCommand
    {
        /// <summary>
        /// Construct the command. Initialize contents and command hash
        /// </summary>
        public DSCCmdGetWaitForCoolerReadiness()
            : base(16777233u,  InstrumentCommandType.GetProperty, "DSCCmdGetWaitForCoolerReadiness")
        {

        }
        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            // This command sends only the standard header.
            return "DSCCmdGetWaitForCoolerReadiness";
        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            DSCCmdGetWaitForCoolerReadiness newInstance = new DSCCmdGetWaitForCoolerReadiness();
            // Clone checks that the new instance matches this command's type before copying the
            // base contents.
            CheckParameter.ForMismatchedType(newInstance, this, "newInstance");
            newInstance.CopyFrom(this);
            return newInstance;
        }
    }
}
