using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM
{
    /// <summary>
    /// MercuryGDMSetWetLineFlowRateCommand
    /// Command used to set the GDM Wet Line flow rate
    /// </summary>
    public class MercuryGDMSetWetLineFlowRateCommand : MercuryCommand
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
        public MercuryGDMSetWetLineFlowRateCommand()
            : base((uint)MercuryCommandsEnum.MercuryCmdGDMSetWetLineFlowRateType, InstrumentCommandType.Set, "MercuryGDMSetWetLineFlowRateCommand")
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
            // The flow rate is formatted with the current culture, so the decimal separator can
            // differ between machines.
            return "Wet Line Flow Rate = "+ FlowRate.ToString();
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
            MercuryGDMSetWetLineFlowRateCommand command = o as MercuryGDMSetWetLineFlowRateCommand;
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
            MercuryGDMSetWetLineFlowRateCommand newCommand = new MercuryGDMSetWetLineFlowRateCommand();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }

    /// <summary>
    /// MercuryGDMGetWetLineFlowRateCommand
    /// Command used to get the Flow Rate command
    /// </summary>
    public class MercuryGDMGetWetLineFlowRateCommand : MercuryCommand
    {
        /// <summary>
        /// Constructor for the command
        /// </summary>
        public MercuryGDMGetWetLineFlowRateCommand()
            : base((uint)MercuryCommandsEnum.MercuryCmdGDMGetWetLineFlowRateType, InstrumentCommandType.Get, "MercuryGDMGetWetLineFlowRateCommand")
        {
        }

        /// <summary>
        /// ToString() that is used for debugging purposes
        /// </summary>
        /// <returns>Base if ToString(), superceded here</returns>
        public override string ToString()
        {
            // The same fixed text is returned for every instance, since this Get command carries
            // no value.
            return "MercuryGDMGetWetLineFlowRateCommand";
        }

        /// <summary>
        /// Clone 
        /// </summary>
        /// <returns>Clone of this command</returns>
        public override object Clone()
        {
            // This command has no fields of its own, so only the base state is copied onto the
            // clone.
            MercuryGDMGetWetLineFlowRateCommand newCommand = new MercuryGDMGetWetLineFlowRateCommand();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }

    /// <summary>
    /// MercuryGDMGetWetLineFlowRateResponse Class. 
    /// Used to store the wet line flow rate from the UC.
    /// </summary>
    public class MercuryGDMGetWetLineFlowRateResponse : MercuryResponse
    {
        #region Flow Rate
        /// <summary>
        /// This property gets/sets the wet line flow rate.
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
            // Only one 4-byte float is read and the base read is skipped, so the payload must
            // consist of the flow rate alone.
            FlowRate = reader.ReadSingle();
        }

        /// <summary>
        /// ToString override for debugging purposes
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Wet line Response FlowRate = "+ FlowRate.ToString();
        }

        /// <summary>
        /// CopyFrom - needed for Cloning.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);

            MercuryGDMGetWetLineFlowRateResponse commandResponse = o as MercuryGDMGetWetLineFlowRateResponse;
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
            MercuryGDMGetWetLineFlowRateResponse newCommand = new MercuryGDMGetWetLineFlowRateResponse();

            newCommand.CopyFrom(this);

            return newCommand;
        }
    }
}
