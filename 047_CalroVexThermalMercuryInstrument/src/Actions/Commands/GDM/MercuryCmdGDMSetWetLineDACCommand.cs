using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
    /// <summary>
    /// MercuryGDMSetWetLineDACCommand
    /// Command used to set the GDM Wet Line DAC voltage command
    /// </summary>
    public class MercuryGDMSetWetLineDACCommand : MercuryCommand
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
        public MercuryGDMSetWetLineDACCommand()
            : base((uint)MercuryCommandsEnum.MercuryGDMCmdSetWetLineDACType, InstrumentCommandType.Set, "MercuryGDMSetWetLineDACCommand")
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
            MercuryGDMSetWetLineDACCommand command = o as MercuryGDMSetWetLineDACCommand;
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
            MercuryGDMSetWetLineDACCommand newCommand = new MercuryGDMSetWetLineDACCommand();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }

    /// <summary>
    /// MercuryGDMGetWetLineDACCommand
    /// Command used to get Wet Line DAC command
    /// </summary>
    public class MercuryGDMGetWetLineDACCommand : MercuryCommand
    {
        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryGDMGetWetLineDACCommand()
            : base((uint)MercuryCommandsEnum.MercuryGDMCmdGetWetLineDACType, InstrumentCommandType.Get, "MercuryGDMGetWetLineDACCommand")
        {
        }

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Base if ToString(), superceded here</returns>
        public override string ToString()
        {
            return "MercuryGDMGetWetLineDACCommand";
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone of this command</returns>
        public override object Clone()
        {
            MercuryGDMGetWetLineDACCommand newCommand = new MercuryGDMGetWetLineDACCommand();

            // Throws if the two instances differ in type, which guards against a derived type
            // using this Clone unchanged.
            CheckParameter.ForMismatchedType(newCommand, this);

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }

    /// <summary>
    /// MercuryGDMGetWetLineDACResponse Class. 
    /// Used to store the wet line DAC voltage from the UC.
    /// </summary>
    public class MercuryGDMGetWetLineDACResponse : MercuryResponse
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
            return "Wet line proportional valve DAC = " + DACVoltage.ToString();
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
            MercuryGDMGetWetLineDACResponse commandResponse = o as MercuryGDMGetWetLineDACResponse;
            CheckParameter.ForAsFailure(commandResponse);

            DACVoltage = commandResponse.DACVoltage;
        }

        /// <summary>
        /// Clone Method for this command
        /// </summary>
        public override object Clone()
        {
            // The clone gets DACVoltage and the base state through CopyFrom.
            MercuryGDMGetWetLineDACResponse newCommand = new MercuryGDMGetWetLineDACResponse();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }
}
