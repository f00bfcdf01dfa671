using System;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// DSC Command that corresponds to CORTEX command DSCCmdGetMultiTemperatureCalibrationCommand (16777240, 0x1000018)
    /// </summary>
    public class DSCCmdGetMultiTemperatureCalibrationCommand : MercuryCommand
    {
        /// <summary>
        /// Construct the command. Initialize contents and command hash
        /// </summary>
        public DSCCmdGetMultiTemperatureCalibrationCommand()
            : base(16777240u, InstrumentCommandType.GetProperty, "DSCCmdGetMultiTemperatureCalibrationCommand")
        {

        }

        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            // The Get command sends only the standard header; its reply is read into
            // DSCCmdGetMultiTemperatureCalibrationResponse.
            return "DSCCmdGetMultiTemperatureCalibrationCommand";
        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            DSCCmdGetMultiTemperatureCalibrationCommand newInstance = new DSCCmdGetMultiTemperatureCalibrationCommand();
            // Clone checks that the new instance matches this command's type before copying the
            // base contents.
            CheckParameter.ForMismatchedType(newInstance, this, "newInstance");
            newInstance.CopyFrom(this);
            return newInstance;
        }
    }
}
