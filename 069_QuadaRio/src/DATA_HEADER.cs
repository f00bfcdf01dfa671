/*
 * Reads a fixed 32-byte little-endian record header from a BinaryReader into public fields, in
 * declaration order: a three-byte token, a one-byte socket id, then seven 32-bit values.
 */
namespace QuadaRio
{
    using global::QuadaRio.Properties;
    using System;
    using System.IO;

	public class DATA_HEADER
    {
        public byte[] Token;

        public byte SockId;
        public uint Size;
        public uint Command;
        public uint Status;
        public uint ID;
        public IntPtr hWnd;
        public uint ItemType;
        public uint ItemCount;

        public DATA_HEADER()
        {
            Token = new byte[3];
        }

        public bool DeSerialize(BinaryReader rdr)
        {
            try
            {
                // ReadBytes returns fewer bytes instead of throwing at end of stream, so Token can
                // end up shorter than three bytes.
                Token = rdr.ReadBytes(Token.Length);
                SockId = rdr.ReadByte();
                Size = rdr.ReadUInt32();
                Command = rdr.ReadUInt32();
                Status = rdr.ReadUInt32();
                ID = rdr.ReadUInt32();
                // Only 32 bits are read and widened to IntPtr.
                hWnd = (IntPtr)rdr.ReadUInt32();
                ItemType = rdr.ReadUInt32();
                ItemCount = rdr.ReadUInt32();
            }
            catch (Exception ex)
            {
                throw new Exception(global::QuadaRio.Properties.Resources.DeserializeInstDataHeaderFailed + ex, ex);
            }
            return true;
        }
    }
}
