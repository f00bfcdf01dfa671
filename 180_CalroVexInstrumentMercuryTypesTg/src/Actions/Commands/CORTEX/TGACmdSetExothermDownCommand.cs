/*
 * Sends a new exotherm direction to the instrument: WriteToBinary writes the base command data and
 * then the direction as one 32-bit value.
 */
using System;
using System.IO;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    public class TGACmdSetExothermDownCommand : MercuryCommand
    {
        public TGACmdSetExothermDownCommand() : base(0x02010003, 0, "TGACmdSetExothermDownCommand")
        {
        }


        public MercuryExothermDirectionEnum ExothermDirection
        { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // The enum is cast to Int32, giving the 4-byte value that
            // TGACmdGetExothermDownResponse reads back as a UInt32.
            writer.Write((Int32)ExothermDirection);
        }

        public override string ToString()
        {
            return "TGACmdSetExothermDownCommand";
        }
     
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            TGACmdSetExothermDownCommand cmd = o as TGACmdSetExothermDownCommand;

            CheckParameter.ForAsFailure(cmd);

            ExothermDirection = cmd.ExothermDirection;
        }

        // ICloneable
        public override object Clone()
        {
            // The clone starts from the constructor's defaults, and CopyFrom then sets the base
            // data and the direction.
            TGACmdSetExothermDownCommand clone = new TGACmdSetExothermDownCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }

}
