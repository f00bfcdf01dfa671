using System;
using System.Linq;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX
{
    /// <summary>
    /// Set the camera enabled state
    /// </summary>
    public class DSCCmdSetCameraEnabled : MercuryCommand
    {
        /// <summary>
        /// DSCCmdSetCameraEnabled Constructor
        /// </summary>
        public DSCCmdSetCameraEnabled()
            : base(16896001u, InstrumentCommandType.Action, "DSCCmdSetCameraEnabled")
        {
        }

        /// <summary>
        /// Camera Enabled state.
        /// </summary>
        public bool CameraIsEnabled{ get; set; }

        /// <summary>
        /// Encode contents of command to binary for transmission to instrument
        /// </summary>
        /// <param name="writer">stream to write contents to</param>
        /// <param name="instrumentVersion">version of the instrument (not used in this method)</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Write the standard header.
            base.WriteToBinary(writer, instrumentVersion);

            // Write our data.
            writer.Write(CameraIsEnabled ? 1 : 0);
        }

        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            // This text is used only for debugging; the command code passed to the base
            // constructor is what the instrument sees.
            return "DSCCmdSetCameraEnabled";
        }

        /// <summary>
        /// Allows the user to overwrite the command contents with another set of command contents.
        /// </summary>
        public override void CopyFrom(object o)
        {
            // Make sure we have the right kind of object
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "o");
            DSCCmdSetCameraEnabled cmd = o as DSCCmdSetCameraEnabled;
            CheckParameter.ForAsFailure(cmd, "DSCCmdSetCameraEnabled");
            // The flag is the only field of this command, so copying it together with the base
            // contents makes a full copy.
            CameraIsEnabled = cmd.CameraIsEnabled;
        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            // Clone builds a new instance and fills it through CopyFrom, so any field added later
            // must also be copied there.
            DSCCmdSetCameraEnabled newInstance = new DSCCmdSetCameraEnabled();
            newInstance.CopyFrom(this);
            return newInstance;
        }

    }

    /// <summary>
    /// Get the current camera enabled status.
    /// </summary>
    public class DSCCmdGetCameraEnabled : MercuryCommand
    {
        /// <summary>
        /// DSCCmdGetCameraEnabled Constructor
        /// </summary>
        public DSCCmdGetCameraEnabled()
            : base(16830469u, InstrumentCommandType.GetProperty, "DSCCmdGetCameraEnabled")
        {
        }

        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            // The reply to this command is read by DSCCmdGetCameraEnabledResponse.
            return "DSCCmdGetCameraEnabled";
        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            DSCCmdGetCameraEnabled newInstance = new DSCCmdGetCameraEnabled();
            // Clone first checks that the new instance matches this command's type, then copies
            // the base contents into it.
            CheckParameter.ForMismatchedType(newInstance, this, "newInstance");
            newInstance.CopyFrom(this);
            return newInstance;
        }
    }


    /// <summary>
    /// Response for DSCCmdGetCameraEnabled
    /// </summary>
    public class DSCCmdGetCameraEnabledResponse : MercuryResponse
    {
        /// <summary>
        /// DSCCmdGetCameraEnabledResponse Constructor
        /// </summary>
        public DSCCmdGetCameraEnabledResponse()
        {
        }

        /// <summary>
        /// Camera Enabled state.
        /// </summary>
        public bool CameraIsEnabled { get; set; }

        /// <summary>
        /// Restore contents of command with contents from binary data string received from instrument
        /// </summary>
        /// <param name="reader">stream to read contents from</param>
        /// <param name="instrumentVersion">version of the instrument (not used in this method)</param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // read the standard header
            base.ReadFromBinary(reader, instrumentVersion);
            // The flag arrives as a 4-byte integer, and only the value 1 counts as enabled; 0, 2
            // or any other value reads as disabled.
            CameraIsEnabled = reader.ReadInt32() == 1;
        }


        /// <summary>
        /// String representation of command for debugging.
        /// </summary>
        public override string ToString()
        {
            // The debug text names the Set command even though this is the Get response, so log
            // output can be confusing.
            return "DSCCmdSetCameraEnabledResponse";
        }

        /// <summary>
        /// Allows the user to overwrite the command contents with another set of command contents.
        /// </summary>
        public override void CopyFrom(object o)
        {
            // Make sure we have the right kind of object
            base.CopyFrom(o);
            CheckParameter.ForNull(o, "o");
            DSCCmdGetCameraEnabledResponse cmd = o as DSCCmdGetCameraEnabledResponse;
            CheckParameter.ForAsFailure(cmd, "DSCCmdGetCameraEnabledResponse");
            // The camera flag is the only field this response adds to the base contents.
            CameraIsEnabled = cmd.CameraIsEnabled;
        }

        /// <summary>
        /// Clone this command and and return it's contents.
        /// </summary>
        public override object Clone()
        {
            // Clone creates a new instance and fills it through CopyFrom.
            DSCCmdGetCameraEnabledResponse newInstance = new DSCCmdGetCameraEnabledResponse();
            newInstance.CopyFrom(this);
            return newInstance;
        }

    }
}
