using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
    /// <summary>
    /// MercuryGDMSetDryLineDACCommand
    /// Command used to set the GDM Dry Line DAC voltage command
    /// </summary>
    public class MercuryGDMSetDryLineDACCommand : MercuryCommand
    {
        #region DAC Voltage
        /// <summary>
        /// This property gets the DACVolatage
        /// </summary>
        /// <returns>DACVolatage</returns>
        /// <stereotype>property</stereotype>
        public float DACVolatage { get; set; }
        #endregion

        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryGDMSetDryLineDACCommand()
            : base((uint)MercuryCommandsEnum.MercuryGDMCmdSetDryLineDACType, InstrumentCommandType.Set, "MercuryGDMSetDryLineDACCommand")
        {
        }

        /// <summary>
        /// WriteToBinary sends it to the UC
        /// Override because base uses reflection explicitly calls using IsClientBinaryField.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Base is not called because we are not using our own members, we are passing the DAC Voltage
            writer.Write(DACVolatage);
        }

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Base if ToString(), superceded here</returns>
        public override string ToString()
        {
            // The voltage is formatted with the current culture, so the decimal separator can
            // differ between machines.
            return "Dry line proportional valve DAC = " + DACVolatage.ToString();
        }

        /// <summary>
        /// CopyFrom - needed by Clone()
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            // A source of any other type gives null here, and ForAsFailure checks for that before
            // DACVolatage is copied.
            MercuryGDMSetDryLineDACCommand command = o as MercuryGDMSetDryLineDACCommand;
            CheckParameter.ForAsFailure(command);

            DACVolatage = command.DACVolatage;
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone</returns>
        public override object Clone()
        {
            // The constructor sets the type id, Set kind and name; CopyFrom then brings over the
            // base state and DACVolatage.
            MercuryGDMSetDryLineDACCommand newCommand = new MercuryGDMSetDryLineDACCommand();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }

    /// <summary>
    /// MercuryGDMGetDryLineDACCommand
    /// Command used to get Dry Line DAC command
    /// </summary>
    public class MercuryGDMGetDryLineDACCommand : MercuryCommand
    {
        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryGDMGetDryLineDACCommand()
            : base((uint)MercuryCommandsEnum.MercuryGDMCmdGetDryLineDACType, InstrumentCommandType.Get, "MercuryGDMGetDryLineDACCommand")
        {
        }

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Base if ToString(), superceded here</returns>
        public override string ToString()
        {
            return "MercuryGDMGetDryLineDACCommand";
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone of this command</returns>
        public override object Clone()
        {
            MercuryGDMGetDryLineDACCommand newCommand = new MercuryGDMGetDryLineDACCommand();

            // Throws if the two instances differ in type, which guards against a derived type
            // using this Clone unchanged.
            CheckParameter.ForMismatchedType(newCommand, this);

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }

    /// <summary>
    /// MercuryGDMGetDryLineDACResponse Class. 
    /// Used to store the dry line DAC voltage from the UC.
    /// </summary>
    public class MercuryGDMGetDryLineDACResponse : MercuryResponse
    {
        #region DAC Voltage
        /// <summary>
        /// This property gets the DAC Votage.
        /// </summary>
        /// <returns>float: DAC Votage</returns>
        /// <stereotype>DAC Votage</stereotype>
        public float DACVoltage { get; set; }
        #endregion

        /// <summary>
        /// Read From Binary
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Only one 4-byte float is read and the base read is skipped, so the payload must
            // consist of the voltage alone.
            DACVoltage = reader.ReadSingle();
        }

        /// <summary>
        /// ToString override for debugging purposes
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Dry line proportional valve DAC = "+ DACVoltage.ToString();
        }

        /// <summary>
        /// CopyFrom - needed for Cloning.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            // The check rejects a source of another response type before DACVoltage is read from
            // it.
            MercuryGDMGetDryLineDACResponse commandResponse = o as MercuryGDMGetDryLineDACResponse;
            CheckParameter.ForAsFailure(commandResponse);

            DACVoltage = commandResponse.DACVoltage;
        }

        /// <summary>
        /// Clone Method for this command
        /// </summary>
        public override object Clone()
        {
            // The clone gets DACVoltage and the base state through CopyFrom.
            MercuryGDMGetDryLineDACResponse newCommand = new MercuryGDMGetDryLineDACResponse();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }
}
