/*
 * Sets and reads the instrument serial number as a 24-slot field. The set command uses the
 * SerialNumber id with bit 16 set and writes ASCII bytes padded with nulls, while the get command
 * uses the plain id. The get response decodes the field back into a string. It also implements
 * IInstrumentItemBinaryWritable, so a read serial number can be written out again, for example as
 * the content of a MercuryWriteFileCommand.
 */
using System.IO;
using System.Text;

using StaticCheck = CalroVex.CommonComponents.General;
using CalroVex.Common.MercuryDeviceSupport;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    public class MercurySetSerialNumberCommand : CalroVex.MercuryDeviceSupport.MercuryCommand
    {
        public MercurySetSerialNumberCommand()
            : base((uint)MercuryCommandType.SerialNumber | 0x10000u, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentSet, "MercurySetSerialNumberCommand")
        { }
        public string SerialNumber { get; set; }

        public override void WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            base.WriteToBinary(writer, instrumentVersion);

            // Encoding.ASCII turns any non-ASCII character into '?', and a null SerialNumber
            // throws at PadRight.
            writer.Write(Encoding.ASCII.GetBytes(SerialNumber.PadRight(24, (char)0)));

        }

        public override string ToString()
        {
            // Returns null when no serial number has been set.
            return SerialNumber;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            StaticCheck.CheckParameter.ForNull(o);
            MercurySetSerialNumberCommand rhs = o as MercurySetSerialNumberCommand;
            StaticCheck.CheckParameter.ForAsFailure(rhs);

            SerialNumber = rhs.SerialNumber;
        }

        public override object Clone()
        {
            MercurySetSerialNumberCommand clone = new MercurySetSerialNumberCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }

    public class MercuryGetSerialNumberCommand : CalroVex.MercuryDeviceSupport.MercuryCommand
    {
        public MercuryGetSerialNumberCommand()
            : base((uint)MercuryCommandType.SerialNumber, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentGet, "MercuryGetSerialNumberCommand")
        { }

        public override string ToString()
        {
            return "MercuryGetSerialNumberCommand";
        }

        public override object Clone()
        {
            MercuryGetSerialNumberCommand clone = new MercuryGetSerialNumberCommand();
            clone.CopyFrom(this);
            return clone;
        }
    }


    public class MercuryGetSerialNumberResponse : CalroVex.MercuryDeviceSupport.MercuryResponse,
        IInstrumentItemBinaryWritable
    {
        public string SerialNumber { get; set; }

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            char[] chars = new char[24];
            // Read decodes up to 24 characters with the reader's own encoding, which may use more
            // or fewer than 24 bytes. Slots it does not fill stay null and are stripped below
            // along with the padding.
            reader.Read(chars, 0, 24);

            SerialNumber = new string(chars).Replace("\0", "");
        }

        /// <summary>
        /// Writes the base item data through InstrumentItemBase, then the serial in the same
        /// null-padded ASCII form the set command sends.
        /// </summary>
        public void  WriteToBinary(BinaryWriter writer, int instrumentVersion)
        {
            CalroVex.MercuryDeviceSupport.InstrumentItemBase.WriteToBinary(this, writer);
            writer.Write(Encoding.ASCII.GetBytes(SerialNumber.PadRight(24, (char)0)));

        }

        public override string ToString()
        {
            return SerialNumber;
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            StaticCheck.CheckParameter.ForNull(o);
            MercuryGetSerialNumberResponse rhs = o as MercuryGetSerialNumberResponse;
            StaticCheck.CheckParameter.ForAsFailure(rhs);

            SerialNumber = rhs.SerialNumber;
        }

        public override object Clone()
        {
            MercuryGetSerialNumberResponse clone = new MercuryGetSerialNumberResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }

}
