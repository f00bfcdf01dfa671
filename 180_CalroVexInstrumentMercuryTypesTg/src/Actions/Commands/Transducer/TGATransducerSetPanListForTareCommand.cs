/*
 * Builds the action command that sends the list of tray locations to tare. The caller sets
 * NumberOfPans and fills TrayLocations; WriteToBinary then writes the count followed by each
 * location.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer
{
    using System.Collections.Generic;
    using System.IO;
    using CalroVex.CommonComponents.General;
    using CalroVex.MercuryDeviceSupport;

    public class TGATransducerSetPanListForTareCommand : MercuryCommand
    {
        public TGATransducerSetPanListForTareCommand() : 
                base(50401295u, 
                     InstrumentCommandType.Action,
                     null)
        {
            this.TrayLocations = new List<uint>();
        }

        public int NumberOfPans { get; set; }
        public List<uint> TrayLocations { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);
            // The count written is NumberOfPans as set, not TrayLocations.Count, so the caller
            // must keep the two equal. For three pans the payload is a 4-byte int then three
            // 4-byte locations: 16 bytes.
            writer.Write(this.NumberOfPans);
            foreach (uint location in this.TrayLocations)
            {
                writer.Write(location);
            }
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o, null);
            TGATransducerSetPanListForTareCommand src = o as TGATransducerSetPanListForTareCommand;
            CheckParameter.ForAsFailure(src, null);
            this.NumberOfPans = src.NumberOfPans;
            // Clearing and refilling keeps this instance's own list, so later changes to the
            // source list do not reach the copy.
            this.TrayLocations.Clear();
            this.TrayLocations.AddRange(src.TrayLocations);

        }

        public override object Clone()
        {
            TGATransducerSetPanListForTareCommand command = new TGATransducerSetPanListForTareCommand();
            command.CopyFrom(this);
            return command;
        }
    }
}
