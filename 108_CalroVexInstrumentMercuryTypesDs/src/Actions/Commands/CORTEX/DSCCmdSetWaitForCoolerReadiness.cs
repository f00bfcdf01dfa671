using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// DSC Command that corresponds to CORTEX command DSCCmdSetWaitForCoolerReadiness (16842769, 0x1010011)
    /// </summary>
    public class DSCCmdSetWaitForCoolerReadiness : MercuryCommand
    {
        /// <summary>
        /// Construct the command. Initialize contents and command hash
        /// </summary>
        public DSCCmdSetWaitForCoolerReadiness()
            : base(16842769u, InstrumentCommandType.Action, "DSCCmdSetWaitForCoolerReadiness")
        {
        }

        /// <summary>
        /// Whether to wait for the cooler to be ready.
        /// </summary>
        public bool WaitForCooler { get; set; }


        /// <summary>
        /// Encode contents of command to binary for transmission to instrument
        /// </summary>
        /// <param name="writer">stream to write contents to</param>
        /// <param name="instrumentVersion">version of the instrument (not used in this method)</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Write the standard header.
            base.WriteToBinary(writer, instrumentVersion);
            // The flag goes out as a 4-byte integer, 1 or 0.
            writer.Write(WaitForCooler?1:0);
        }


        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            return "DSCCmdSetWaitForCoolerReadiness";
        }

        /// <summary>
        /// Allows the user to overwrite the command contents with another set of command contents.
        /// </summary>
        public override void CopyFrom(object o)
        {
            // Make sure we have the right kind of object
            base.CopyFrom(o);
    
            CheckParameter.ForNull(o, "o");
            DSCCmdSetWaitForCoolerReadiness response = o as DSCCmdSetWaitForCoolerReadiness;
            CheckParameter.ForAsFailure(response, "DSCCmdSetWaitForCoolerReadiness");
            // WaitForCooler is the only field this command adds to the base contents.
            WaitForCooler = response.WaitForCooler;
        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            DSCCmdSetWaitForCoolerReadiness newInstance = new DSCCmdSetWaitForCoolerReadiness();
            newInstance.CopyFrom(this);
            return newInstance;
        }
    }
}
