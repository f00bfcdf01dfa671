/*
 * Set-only command that sends a MercuryInstrumentModels value as an unsigned 32-bit integer
 * written directly to the writer.
 */
using System;
using System.IO;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercurySetInstrumentModelCommand : MercuryCommand
    {
        public MercurySetInstrumentModelCommand() : base(GenericCommands.MercurySetInstrumentModelCommand, InstrumentCommandType.SetOnly, nameof(MercurySetInstrumentModelCommand))
        {
        }

        #region Properties

        public MercuryInstrumentModels Model { get; set; }

        #endregion /* Properties */

        #region Methods
        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            // The enum is cast to UInt32, so it takes four bytes, matching the unsigned read in
            // the get response.
            writer.Write((UInt32)Model);
        }

        public override object Clone()
        {
            var clonedCommand = new MercurySetInstrumentModelCommand();
            clonedCommand.CopyFrom(this);
            // This class does not override CopyFrom, so Model is assigned here to make the clone
            // carry the chosen model.
            clonedCommand.Model = Model;
            return clonedCommand;
        }

        #endregion /* Methods */
    }
}
