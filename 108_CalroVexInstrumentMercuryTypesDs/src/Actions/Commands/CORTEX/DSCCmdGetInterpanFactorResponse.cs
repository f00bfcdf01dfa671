using System;
using System.IO;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// Response to DSCCmdGetInterpanFactorCommand command
    /// </summary>
    public class DSCCmdGetInterpanFactorResponse : MercuryResponse
    {
        /// <summary>
        /// DSCCmdGetInterpanFactorResponse
        /// </summary>
        public DSCCmdGetInterpanFactorResponse()
        {
        }

        /// <summary>
        /// state of interpan factor calibration
        /// </summary>
        public bool IsApplied { get; set; }

        /// <summary>
        /// Restore contents of command with contents from binary data string received from instrument
        /// </summary>
        /// <param name="reader">stream to read contents from</param>
        /// <param name="instrumentVersion">version of the instrument (not used in this method)</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // read the standard header
            base.ReadFromBinary(reader, instrumentVersion);
            // read our contents - InterpanFactorCalibrationIsApplied
            IsApplied = reader.ReadUInt32() == 1;
        }


        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            // This text is used only for debugging.
            return "DSCCmdGetInterpanFactorResponse";
        }

        /// <summary>
        /// Allows the user to overwrite the command contents with another set of command contents.
        /// </summary>
        public override void CopyFrom(object o)
        {
            // Make sure we have the right kind of object
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "o");
            // A null or differently typed argument is rejected by the CheckParameter calls before
            // IsApplied is overwritten.
            var response = o as DSCCmdGetInterpanFactorResponse;
            CheckParameter.ForAsFailure(response, "DSCCmdGetInterpanFactorResponse");
            IsApplied = response.IsApplied;
        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            // Clone builds a new instance through CopyFrom, so any field added to this response
            // must also be copied there.
            var newInstance = new DSCCmdGetInterpanFactorResponse();
            newInstance.CopyFrom(this);
            return newInstance;
        }
    }
}
