using System;
using System.Collections;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// Response to DSCCmdGetMultiSensorsActiveCommand.
    /// </summary>
    public class DSCCmdGetMultiSensorsActiveResponse : MercuryResponse
    {
        /// <summary>
        /// DSCCmdGetMultiSensorsActiveResponse Constructor.
        /// </summary>
        public DSCCmdGetMultiSensorsActiveResponse()
        {
        }

        /// <summary>
        /// Is the Sample A thermocouple sensor on
        /// </summary>
        public bool UseSampleA { get; set; }

        /// <summary>
        /// Is the Sample B thermocouple sensor on
        /// </summary>
        public bool UseSampleB { get; set; }

        /// <summary>
        /// Is the Sample C thermocouple sensor on
        /// </summary>
        public bool UseSampleC { get; set; }

        /// <summary>
        /// Restore contents of command with contents from binary data string received from instrument
        /// </summary>
        /// <param name="reader">stream to read contents from</param>
        /// <param name="instrumentVersion">version of the instrument (not used in this method)</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Read the standard reader header.
            base.ReadFromBinary(reader, instrumentVersion);
           
            // BitArray reads the least significant bit of the first byte as index 0, which matches
            // how the Set command packs the flags. A first byte of 5 gives A and C on and B off.
            // Bits above 2 are ignored.
            var theFlags = new BitArray(reader.ReadBytes(4));
            UseSampleA = theFlags[0];
            UseSampleB = theFlags[1];
            UseSampleC = theFlags[2];
        }

        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            // This text is used only for debugging.
            return "DSCCmdGetMultiSensorsActiveResponse";
        }

        /// <summary>
        /// Allows the user to overwrite the command contents with another set of command contents.
        /// </summary>
        public override void CopyFrom(object o)
        {
            // Make sure we have the right kind of object
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "o");
            DSCCmdGetMultiSensorsActiveResponse response = o as DSCCmdGetMultiSensorsActiveResponse;
            CheckParameter.ForAsFailure(response, "DSCCmdGetMultiSensorsActiveResponse");
            // The three sensor flags are the only fields this response adds to the base contents.
            UseSampleA = response.UseSampleA;
            UseSampleB = response.UseSampleB;
            UseSampleC = response.UseSampleC;
        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            DSCCmdGetMultiSensorsActiveResponse newInstance = new DSCCmdGetMultiSensorsActiveResponse();
            newInstance.CopyFrom(this);
            return newInstance;
        }
    }
}
