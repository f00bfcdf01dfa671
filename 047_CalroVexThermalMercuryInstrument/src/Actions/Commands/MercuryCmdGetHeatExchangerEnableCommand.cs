using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    /// <summary>
    /// Get the Heat Exchanger Enable command
    /// </summary>
    public class MercuryCmdGetHeatExchangerEnableCommand : MercuryCommand
    {
        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryCmdGetHeatExchangerEnableCommand()
            : base((uint)MercuryCommandsEnum.MercuryCmdGetHeatExchangerEnableType, InstrumentCommandType.Get, "MercuryCmdGetHeatExchangerEnableCommand")
        {
        }

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Base if ToString(), superceded here</returns>
        public override string ToString()
        {
            return "MercuryCmdGetHeatExchangerEnableCommand";
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone of this command</returns>
        public override object Clone()
        {
            // A fresh instance is built through the parameterless constructor, so the clone gets
            // this command's type id, Get kind and name before any state is copied onto it.
            MercuryCmdGetHeatExchangerEnableCommand newCommand = new MercuryCmdGetHeatExchangerEnableCommand();

            // Throws if the new instance and this one are not the same type, which would happen if
            // a derived type inherited this Clone without overriding it.
            CheckParameter.ForMismatchedType(newCommand, this);

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }

    /// <summary>
    /// Get Heat Exchanger Enable response
    /// </summary>
    public class MercuryCmdGetHeatExchangerEnableCommandResponse : MercuryResponse
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MercuryCmdGetHeatExchangerEnableCommandResponse()
        {
        }

        /// <summary>
        /// Is the HE Enabled Property
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Read the enable status from the binary
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {

            // The base reads first, so whatever it consumes comes before the status word in the
            // stream.
            base.ReadFromBinary(reader, instrumentVersion);

            // The status is a 4-byte unsigned value; only exactly 1 means enabled, and 0 or any
            // other value reads as disabled.
            uint status = reader.ReadUInt32();

            // 1 = true 0 = false
            IsEnabled = status == 1;
        }

        /// <summary>
        /// ToString override for debugging purposes
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "MercuryCmdGetHeatExchangerEnableCommandResponse";
        }

        /// <summary>
        /// CopyFrom - needed for Cloning.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // "as" gives null rather than throwing for a different type; ForAsFailure checks for
            // that before any field is read from it.
            MercuryCmdGetHeatExchangerEnableCommandResponse commandResponse = o as MercuryCmdGetHeatExchangerEnableCommandResponse;
            CheckParameter.ForAsFailure(commandResponse);

            // This is the only state this type adds, so a clone matches the source on IsEnabled
            // and on whatever the base copies.
            IsEnabled = commandResponse.IsEnabled;
        }

        /// <summary>
        /// Clone Method for this command
        /// </summary>
        public override object Clone()
        {
            MercuryCmdGetHeatExchangerEnableCommandResponse newCommand = new MercuryCmdGetHeatExchangerEnableCommandResponse();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }
}
