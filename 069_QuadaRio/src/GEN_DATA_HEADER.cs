/*
 * Reads a 12-byte general header of three little-endian 32-bit values from a BinaryReader,
 * returning true or throwing a wrapped exception that carries a resource message.
 */
namespace QuadaRio
{
    using global::QuadaRio.Properties;
    using System;
    using System.IO;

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
			catch (Exception ex)
			{
				throw new Exception(global::QuadaRio.Properties.Resources.DeserializeInstGeneralDataHeaderFailed + ex, ex);
			}
			return true;
        }
    }
}
