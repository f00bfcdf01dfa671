using System;
using System.IO;
using QuadaRio.Properties;

namespace QuadaRio;

public class DATA_HEADER
{
	public byte[] Token = new byte[3];

	public byte SockId;

	public uint Size;

	public uint Command;

	public uint Status;

	public uint ID;

	public IntPtr hWnd;

	public uint ItemType;

	public uint ItemCount;

	public bool DeSerialize(BinaryReader rdr)
	{
		try
		{
			// ReadBytes can return fewer than 3 bytes at end of stream without throwing, so Token
			// may come back shorter.
			Token = rdr.ReadBytes(Token.Length);
			SockId = rdr.ReadByte();
			Size = rdr.ReadUInt32();
			Command = rdr.ReadUInt32();
			Status = rdr.ReadUInt32();
			ID = rdr.ReadUInt32();
			// Only 4 bytes are read here, so a 64-bit process zero-extends the handle.
			hWnd = (IntPtr)rdr.ReadUInt32();
			ItemType = rdr.ReadUInt32();
			ItemCount = rdr.ReadUInt32();
		}
		catch (Exception e)
		{
			throw new Exception(Resources.DeserializeInstDataHeaderFailed + e, e);
		}
		return true;
	}
}
