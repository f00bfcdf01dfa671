using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// DSC Command that corresponds to CORTEX command DSCCmdGetTZeroTablesCommand (16777239, 0x1000017)
    /// </summary>
    public class DSCCmdGetMultiTZeroCommand : MercuryCommand
    {
        /// <summary>
        /// Construct the command. Initialize contents and command hash
        /// </summary>
        public DSCCmdGetMultiTZeroCommand()
            : base(16777239u,  InstrumentCommandType.GetProperty, "DSCCmdGetMultiTZeroCommand")
        {

        }
        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            // The Get command sends only the standard header; its reply is read into
            // DSCCmdGetMultiTZeroResponse.
            return "DSCCmdGetMultiTZeroCommand";
        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            DSCCmdGetMultiTZeroCommand newInstance = new DSCCmdGetMultiTZeroCommand();
            // This checks that the new instance has the same type as this one before the base
            // contents are copied across.
            CheckParameter.ForMismatchedType(newInstance, this, "newInstance");
            newInstance.CopyFrom(this);
            return newInstance;
        }
    }
}
