using System;
using System.IO;
using QuadaRio.Properties;

namespace QuadaRio;

/// <summary>
/// Fields are read in declaration order as three little-endian UInt32 values, 12 bytes in total;
/// reordering them changes the wire layout.
/// </summary>
public class GEN_DATA_HEADER
{
	public uint ID;

	public uint prType;

	public uint prSize;

	public bool DeSerialize(BinaryReader rdr)
	{
		try
		{
			ID = rdr.ReadUInt32();
			prType = rdr.ReadUInt32();
			prSize = rdr.ReadUInt32();
		}
		catch (Exception e)
		{
			throw new Exception(Resources.DeserializeInstGeneralDataHeaderFailed + e, e);
		}
		return true;
	}
}
