using System;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
    /// <summary>
    /// MercuryGDMSetGasTypeCommand
    /// Command used to set the GDM Gas Type
    /// </summary>
    public class MercuryGDMSetGasTypeCommand : MercuryCommand
    {
        #region Gas
        /// <summary>
        /// This property gets the Gas
        /// </summary>
        /// <returns>Gas</returns>
        /// <stereotype>property</stereotype>
        public MercurySourceTwoGasType Gas { get; set; }
        #endregion

        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryGDMSetGasTypeCommand()
            : base((uint)MercuryCommandsEnum.MercuryCmdGDMSetGasTypeType, InstrumentCommandType.Set, "MercuryGDMSetGasTypeCommand")
        {
        }

        /// <summary>
        /// WriteToBinary sends it to the UC
        /// Override because base uses reflection explicitly calls using IsClientBinaryField.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Base is not called because we are not using our own members, we are passing the gas type
            writer.Write((UInt32)Gas);
        }

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Gas if ToString(), superceded here</returns>
        public override string ToString()
        {
            // Enum.GetName returns null for a value that has no defined name, and concatenating
            // null adds nothing, so such a gas shows as "Gas Type = " with no name.
            return "Gas Type = " + Enum.GetName(typeof(MercurySourceTwoGasType), Gas);
        }

        /// <summary>
        /// CopyFrom - needed by Clone()
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            // A source of any other type gives null here, and ForAsFailure checks for that before
            // Gas is copied.
            MercuryGDMSetGasTypeCommand command = o as MercuryGDMSetGasTypeCommand;
            CheckParameter.ForAsFailure(command);

            Gas = command.Gas;
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone</returns>
        public override object Clone()
        {
            // The constructor sets the type id, Set kind and name; CopyFrom then brings over the
            // base state and Gas.
            MercuryGDMSetGasTypeCommand newCommand = new MercuryGDMSetGasTypeCommand();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }

    /// <summary>
    /// MercuryGDMGetGasTypeCommand
    /// Command used to get the Gas Type command
    /// </summary>
    public class MercuryGDMGetGasTypeCommand : MercuryCommand
    {
        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryGDMGetGasTypeCommand()
            : base((uint)MercuryCommandsEnum.MercuryCmdGDMGetGasTypeType, InstrumentCommandType.Get, "MercuryGDMGetGasTypeCommand")
        {
        }

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Gas if ToString(), superceded here</returns>
        public override string ToString()
        {
            // The same fixed text is returned for every instance, since this Get command carries
            // no value.
            return "MercuryGDMGetGasTypeCommand";
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone of this command</returns>
        public override object Clone()
        {
            // This command has no fields of its own, so only the base state is copied onto the
            // clone.
            MercuryGDMGetGasTypeCommand newCommand = new MercuryGDMGetGasTypeCommand();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }

    /// <summary>
    /// MercuryGDMGetGasTypeResponse Class. 
    /// Used to store the gas type from the UC.
    /// </summary>
    public class MercuryGDMGetGasTypeResponse : MercuryResponse
    {
        #region Gas Type
        /// <summary>
        /// This property gets/sets the gas type which is used.
        /// </summary>
        /// <returns>MercurySourceTwoGasType: Gas Type</returns>
        /// <stereotype>property</stereotype>
        public MercurySourceTwoGasType Gas { get; set; }
        #endregion

        /// <summary>
        /// Read From Binary
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // The gas is read as a 4-byte signed int and cast straight to the enum with no range
            // check, so an undefined value is kept as it is. The set command writes it as an
            // unsigned int of the same width.
            Gas = (MercurySourceTwoGasType)reader.ReadInt32();
        }

        /// <summary>
        /// ToString override for debugging purposes
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // An undefined gas value gives a null name, which leaves only the prefix in the text.
            return "Gas Type = "+ Enum.GetName(typeof(MercurySourceTwoGasType), Gas);
        }

        /// <summary>
        /// CopyFrom - needed for Cloning.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            MercuryGDMGetGasTypeResponse commandResponse = o as MercuryGDMGetGasTypeResponse;
            CheckParameter.ForAsFailure(commandResponse);

            // Copy the gas type response
            Gas = commandResponse.Gas;
        }

        /// <summary>
        /// Clone Method for this command
        /// </summary>
        public override object Clone()
        {
            // The clone gets Gas and the base state through CopyFrom.
            MercuryGDMGetGasTypeResponse newCommand = new MercuryGDMGetGasTypeResponse();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }
}
