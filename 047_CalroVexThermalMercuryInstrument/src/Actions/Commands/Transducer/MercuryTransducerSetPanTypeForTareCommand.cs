using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.Transducer
{
    /// <summary>
    /// MercuryTransducerSetPanTypeForTareCommand Class. Used to set the pan type for taring in the UC.
    /// </summary>
    public class MercuryTransducerSetPanTypeForTareCommand : MercuryCommand
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MercuryTransducerSetPanTypeForTareCommand()
            : base((uint)MercuryCommandsEnum.MercuryTransducerCmdSetPanTypeForTaringType, InstrumentCommandType.NotCommand)
        {
        }

        /// <summary>
        /// Tray location
        /// </summary>
        public uint TrayLocation { get; set; }

        /// <summary>
        /// Pan type
        /// </summary>
        public MercuryPanTypesEnum PanType { get; set; }

        /// <summary>
        /// Write to the binary
        /// </summary>
        /// <param name="writer">The writer</param>
        /// <param name="instrumentVersion">The version</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // Write out the command members
            writer.Write(TrayLocation);
            // The pan type goes out as a 4-byte unsigned value after the 4-byte tray location; the
            // receiver depends on this order, which gives 8 bytes after the base fields.
            writer.Write((uint)PanType);
        }

        /// <summary>
        /// Copy From
        /// </summary>
        /// <param name="o">Another MercuryTransducerSetPanTypeForTareCommand</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            // A source of any other type gives null here, and ForAsFailure checks for that before
            // the two fields are copied.
            MercuryTransducerSetPanTypeForTareCommand command = o as MercuryTransducerSetPanTypeForTareCommand;
            CheckParameter.ForAsFailure(command);

            TrayLocation = command.TrayLocation;
            PanType = command.PanType;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>Return a Clone of this object</returns>
        public override Object Clone()
        {
            MercuryTransducerSetPanTypeForTareCommand commandClone = new MercuryTransducerSetPanTypeForTareCommand();

            commandClone.CopyFrom(this);

            return commandClone;
        }
    }
}
