using System;
using System.Collections.Generic;
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.Transducer
{
    /// <summary>
    /// Mercury Transducer Command class for executing the PreWeigh Pans
    /// </summary>
    public class MercuryTransducerSetPanListForPreWeighCommand : MercuryCommand
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MercuryTransducerSetPanListForPreWeighCommand()
            : base((uint)MercuryCommandsEnum.MercuryTransducerCmdSetPanListForPreWeighType, InstrumentCommandType.NotCommand)
        {

        }

        /// <summary>
        /// Number of pans
        /// </summary>
        public int NumberOfPans { get; set; }

        /// <summary>
        /// locations
        /// </summary>
        public List<int> TrayLocations { get; set; }

        /// <summary>
        /// Write to the binary
        /// </summary>
        /// <param name="writer">The binary format</param>
        /// <param name="instrumentVersion">The instrument version</param>
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // Write out the command parameter(s)
            writer.Write(NumberOfPans);
            // Each location goes out as a 4-byte int after NumberOfPans. The count written is
            // NumberOfPans, not TrayLocations.Count, so the two must agree for the receiver to
            // read the list correctly. A null TrayLocations throws here.
            foreach (int location in TrayLocations)
            {
                writer.Write(location);
            }
        }

        /// <summary>
        /// Copy From
        /// </summary>
        /// <param name="o">Another MercuryTransducerSetPanListForPreWeighCommand</param>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            MercuryTransducerSetPanListForPreWeighCommand command = o as MercuryTransducerSetPanListForPreWeighCommand;
            CheckParameter.ForAsFailure(command);

            this.NumberOfPans = command.NumberOfPans;
            // Only the list reference is copied, so the clone and the source share one list, and
            // changes made through either show in both.
            this.TrayLocations = command.TrayLocations;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>Return a Clone of this object</returns>
        public override Object Clone()
        {
            MercuryTransducerSetPanListForPreWeighCommand commandClone = new MercuryTransducerSetPanListForPreWeighCommand();

            commandClone.CopyFrom(this);

            return commandClone;
        }
    }
}
