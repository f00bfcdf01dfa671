using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
    /// <summary>
    /// MercuryGDMSetDryLineFlowRateCommand
    /// Command used to set the GDM Dry Line flow rate
    /// </summary>
    public class MercuryGDMSetDryLineFlowRateCommand : MercuryCommand
    {
        #region FlowRate
        /// <summary>
        /// This property gets the FlowRate
        /// </summary>
        /// <returns>FlowRate</returns>
        /// <stereotype>property</stereotype>
        public float FlowRate { get; set; }
        #endregion

        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryGDMSetDryLineFlowRateCommand()
            : base((uint)MercuryCommandsEnum.MercuryCmdGDMSetDryLineFlowRateType, InstrumentCommandType.Set, "MercuryGDMSetDryLineFlowRateCommand")
        {
        }

        /// <summary>
        /// WriteToBinary sends it to the UC
        /// Override because base uses reflection explicitly calls using IsClientBinaryField.
        /// </summary>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // Base is not called because we are not using our own members, we are passing the flow rate
            writer.Write(FlowRate);
        }

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Base if ToString(), superceded here</returns>
        public override string ToString()
        {
            // float.ToString uses the current culture, so the decimal separator in this text can
            // differ between machines.
            return "Dry Line Flow Rate = "+ FlowRate.ToString();
        }

        /// <summary>
        /// CopyFrom - needed by Clone()
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            // A source of any other type gives null here, and ForAsFailure checks for that before
            // FlowRate is copied.
            MercuryGDMSetDryLineFlowRateCommand command = o as MercuryGDMSetDryLineFlowRateCommand;
            CheckParameter.ForAsFailure(command);

            FlowRate = command.FlowRate;
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone</returns>
        public override object Clone()
        {
            // The constructor sets the type id, Set kind and name; CopyFrom then brings over the
            // base state and FlowRate.
            MercuryGDMSetDryLineFlowRateCommand newCommand = new MercuryGDMSetDryLineFlowRateCommand();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }

    /// <summary>
    /// MercuryGDMGetDryLineFlowRateCommand
    /// Command used to get the Dry Line Flow Rate command
    /// </summary>
    public class MercuryGDMGetDryLineFlowRateCommand : MercuryCommand
    {
        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryGDMGetDryLineFlowRateCommand()
            : base((uint)MercuryCommandsEnum.MercuryCmdGDMGetDryLineFlowRateType, InstrumentCommandType.Get, "MercuryGDMGetDryLineFlowRateCommand")
        {
        }

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Base if ToString(), superceded here</returns>
        public override string ToString()
        {
            // The same fixed text is returned for every instance, since this Get command carries
            // no value to show.
            return "MercuryGDMGetDryLineFlowRateCommand";
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone of this command</returns>
        public override object Clone()
        {
            // This command has no fields of its own, so the clone differs from a new instance only
            // in the base state copied onto it.
            MercuryGDMGetDryLineFlowRateCommand newCommand = new MercuryGDMGetDryLineFlowRateCommand();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }

    /// <summary>
    /// MercuryGDMGetDryLineFlowRateResponse Class. 
    /// Used to store the dry line flow rate from the UC.
    /// </summary>
    public class MercuryGDMGetDryLineFlowRateResponse : MercuryResponse
    {
        #region Flow Rate
        /// <summary>
        /// This property gets/sets the dry line flow rate.
        /// </summary>
        /// <returns>float: FlowRate</returns>
        /// <stereotype>property</stereotype>
        public float FlowRate { get; set; }
        #endregion

        /// <summary>
        /// Read From Binary
        /// </summary>
        /// <param name="reader"></param>
        /// <param name="instrumentVersion"></param>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Only a single 4-byte float is read, and the base read is not called, so this whole
            // payload must be exactly the flow rate.
            FlowRate = reader.ReadSingle();
        }

        /// <summary>
        /// ToString override for debugging purposes
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Dry line Response FlowRate = "+ FlowRate.ToString();
        }

        /// <summary>
        /// CopyFrom - needed for Cloning.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            MercuryGDMGetDryLineFlowRateResponse commandResponse = o as MercuryGDMGetDryLineFlowRateResponse;
            // The check rejects a source of another response type before its flow rate is read.
            CheckParameter.ForAsFailure(commandResponse);

            // Copy the flow rate response
            FlowRate = commandResponse.FlowRate;
        }

        /// <summary>
        /// Clone Method for this command
        /// </summary>
        public override object Clone()
        {
            // The clone gets FlowRate and the base state through CopyFrom.
            MercuryGDMGetDryLineFlowRateResponse newCommand = new MercuryGDMGetDryLineFlowRateResponse();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }
}
