/*
 * Defines a get-property command with no payload that asks whether HiRes is enabled. A response
 * turns one 32-bit unsigned value, read after the base response data, into a flag. CopyFrom copies
 * the flag after the base fields, and Clone fills a new instance through it.
 */
using System.IO;
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;

namespace CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX
{
    public class TGACmdIsHiResEnabledCommand: MercuryCommand
    {
        public TGACmdIsHiResEnabledCommand():
            base(0x02000011, InstrumentCommandType.GetProperty, "TGACmdIsHiResEnabledCommand")
        {
        }

        public override string ToString()
        {
            return "TGACmdIsHiResEnabledCommand";
        }

        public override object Clone()
        {
            TGACmdIsHiResEnabledCommand clone = new TGACmdIsHiResEnabledCommand();
            // Compares the runtime types of the new command and this one before copying across.
            CheckParameter.ForMismatchedType(clone, this);
            clone.CopyFrom(this);
            return clone;
        }
    }

    public class TGACmdIsHiResEnabledCommandResponse : MercuryResponse
    {
        public bool IsEnabled { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            // The flag is true only for the value 1; 0, 2 or 0xFFFFFFFF all read as false.
            IsEnabled = (reader.ReadUInt32() == 1);
        }

        public override string ToString()
        {
            return "HiRes IsEnabled = " + IsEnabled;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);

            CheckParameter.ForNull(o);
            TGACmdIsHiResEnabledCommandResponse rhs = o as TGACmdIsHiResEnabledCommandResponse;
            CheckParameter.ForAsFailure(rhs);
            IsEnabled = rhs.IsEnabled;
        }

        public override object Clone()
        {
            TGACmdIsHiResEnabledCommandResponse clone = new TGACmdIsHiResEnabledCommandResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
