/*
 * Asks the instrument for the current size of a named file and decodes the reply. The command
 * sends only the UTF-16 name and a two-byte null terminator, with no length prefix, and the
 * response reads back a single unsigned 32-bit size.
 */
using System;
using System.Text;
using StaticCheck = CalroVex.CommonComponents.General;

namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands
{
    /// <summary>
    /// Gets the current size of a file in Mercury
    /// NB: Firmware Command
    /// </summary>
    public class MercuryGetFileSizeCommand : CalroVex.MercuryDeviceSupport.MercuryCommand
    {
        public string Filename { get; set; }
        public MercuryGetFileSizeCommand(string filename) :
            base((uint)MercuryCommandType.GetFileSize, CalroVex.MercuryDeviceSupport.InstrumentCommandType.InstrumentGet, "MercuryGetFileSizeCommand")
        {
            Filename = filename;
        }

        public override void WriteToBinary(System.IO.BinaryWriter writer, int instrumentVersion)
        {
            char[] empty = { (char)0 };
            // For "a.dat" this writes 10 name bytes plus 2 terminator bytes, 12 in all; a null
            // Filename throws.
            writer.Write(Encoding.Unicode.GetBytes(Filename));
            writer.Write(Encoding.Unicode.GetBytes(empty));
        }

        public override object Clone()
        {
            // Rebuilds the clone from Filename alone instead of going through CopyFrom.
            return new MercuryGetFileSizeCommand(Filename);
        }
    }

    public class MercuryGetFileSizeResponse : CalroVex.MercuryDeviceSupport.MercuryResponse
    {
        public UInt32 Size { get; set; }

        public MercuryGetFileSizeResponse() :
            base()
        {

        }

        public override void ReadFromBinary(System.IO.BinaryReader reader, int instrumentVersion)
        {
            // Reads exactly four bytes as a little-endian UInt32 and does not call the base reader
            // first.
            Size = reader.ReadUInt32();
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            StaticCheck.CheckParameter.ForNull(o);
            MercuryGetFileSizeResponse rhs = o as MercuryGetFileSizeResponse;
            StaticCheck.CheckParameter.ForAsFailure(rhs);

            this.Size = rhs.Size;
        }

        public override object Clone()
        {
            MercuryGetFileSizeResponse clone = new MercuryGetFileSizeResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }
}
