/*
 * Asks the instrument for its exotherm direction and reads the answer. The command sends nothing
 * beyond the base command data. The response reads one 32-bit value after the base response data
 * and stores it as a MercuryExothermDirectionEnum.
 */
using System;
using System.IO;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    public class TGACmdGetExothermDownCommand : MercuryCommand
    {
        public TGACmdGetExothermDownCommand() : base(0x02000005, InstrumentCommandType.GetProperty, "TGACmdGetExothermDownCommand")
        {
        }

        public override string ToString()
        {
            return "TGACmdGetExothermDownCommand";
        }


        // ICloneable
        public override object Clone()
        {
            TGACmdGetExothermDownCommand clone = new TGACmdGetExothermDownCommand();
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }
    }

    public class TGACmdGetExothermDownResponse : MercuryResponse
    {
        public TGACmdGetExothermDownResponse() : base() { }

        public MercuryExothermDirectionEnum ExothermDirection
        { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The raw unsigned value is cast with no range check, so a number outside the enum's
            // defined members is kept as it is; the matching set command writes the same 4-byte
            // width as an Int32.
            ExothermDirection = (MercuryExothermDirectionEnum)reader.ReadUInt32();
        }

        public override string ToString()
        {
            return "TGACmdGetExothermDownResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);

            TGACmdGetExothermDownResponse response = o as TGACmdGetExothermDownResponse;

            CheckParameter.ForAsFailure(response);

            ExothermDirection = response.ExothermDirection;
        }

        // ICloneable
        public override object Clone()
        {
            // CopyFrom runs the base copy first and then takes the direction, so the clone matches
            // the source in both parts.
            TGACmdGetExothermDownResponse clone = new TGACmdGetExothermDownResponse();
            clone.CopyFrom(this);
            return clone;
        }

    }
}
