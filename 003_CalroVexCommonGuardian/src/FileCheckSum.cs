using System;

using System.IO;




namespace CalroVex.Common.Guardian
{
	/// <summary>
	/// Appends and reads a trailer of two ulongs: the checksum, then a fixed marker, each 8 bytes
	/// in the platform byte order that BinaryWriter uses.
	/// </summary>
	public static class FileCheckSum
	{

		/// <summary>
		/// Byte offset from the end of the file
		/// </summary>
		public const long Byteoffsettovalue = 10;
		
		/// <summary>
		/// Marker used as an identifier that a checksum has been added to the end of the file. 
		/// The checksum is written right before this marker in 8 bytes
		/// </summary>
		public const ulong Checksummarker = 18446744073709439625UL;

		/// <summary>
		/// Calculates the checksum of the file, and appends it to the end of the file.
		/// 8 bytes (ulong) containing the checksum will be written, followed by a special
		/// marker of 8 bytes marking that a checksum has been written at the end of the 
		/// file. 
		/// </summary>
		/// <param name="fileName">Filename to add checksum to</param>
		/// <returns>True if the checksum was successfully added to end of file, 
		/// false if failed</returns>
		public static bool ApplyCheckSum(string fileName)
		{
			bool retVal = false;
			if (File.Exists(fileName))
			{
				// The read stream is closed before the file is reopened for writing, so both
				// handles are never open at once.
				FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);

				BinaryReader binaryReader = new BinaryReader(fs);
				ulong existChecksum;
				// If the file already ends with a trailer, the old trailer is excluded from the
				// sum and is overwritten by the new trailer.
				ulong checkSum = CheckSumOfFile(binaryReader,out existChecksum);
				bool hasTrailer = false;
				if (fs.Length >= sizeof(ulong)*2)
				{
					fs.Position = fs.Length - sizeof(ulong);
					hasTrailer = binaryReader.ReadUInt64() == Checksummarker;
				}
				binaryReader.Close();
				fs.Close();

				FileStream fsw = new FileStream(fileName, FileMode.Open,FileAccess.ReadWrite);
				BinaryWriter  binaryWriter = new BinaryWriter(fsw);
				// Seeking to the end makes this an append; an earlier trailer is overwritten
				// in place.
				binaryWriter.BaseStream.Position = hasTrailer ? binaryWriter.BaseStream.Length - sizeof(ulong)*2 : binaryWriter.BaseStream.Length;
				binaryWriter.Write(checkSum);
				binaryWriter.Write(Checksummarker);
				binaryWriter.Close();
				fsw.Close();
				retVal = true;
			}
			return retVal;
		}


	
		/// <summary>
		/// Calculates the checksum of the file
		/// </summary>
		/// <param name="fileName">File to calculate the checksum of</param>
		/// <returns>the checksum</returns>
		public static ulong CheckSumOfFile(string fileName, out ulong existingChecksum)
		{
			ulong retVal = 0;
			existingChecksum = 0;
			if (File.Exists(fileName))
			{
				FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read);

				BinaryReader binaryReader = new BinaryReader(fs);
				retVal = CheckSumOfFile(binaryReader,out existingChecksum);
				binaryReader.Close();
				fs.Close();
			}
			return retVal;
		}


		/// <summary>
		/// Calculates the checksum of the file. If a checksum has been added at the end of the stream,
		/// it is excluded from the calculation and returned as the existing checksum, 
		/// if not the existing checksum is returned as 0.
		/// 
		/// </summary>
		/// <param name="reader">File stream to calculate the checksum of</param>
		/// <returns>the checksum</returns>
		public static ulong CheckSumOfFile(BinaryReader reader, out ulong existingChecksum)
		{
			ulong retVal = 0;
			existingChecksum = 0;


			if ((reader!=null) && (reader.BaseStream.Length>0) )
			{
				bool findTag=false;
				// A trailer is looked for only in files of at least 16 bytes, so a file of exactly
				// 16 bytes may be a bare trailer.
				if (reader.BaseStream.Length>=sizeof(ulong)*2)
				{
					reader.BaseStream.Position = reader.BaseStream.Length-sizeof(ulong);
					ulong marker = reader.ReadUInt64();
					if (marker == Checksummarker)
					{
						findTag = true;
						reader.BaseStream.Position = reader.BaseStream.Length-sizeof(ulong)*2;
						existingChecksum = reader.ReadUInt64();
					}
				}
				
				reader.BaseStream.Position = 0;
				long filelenght = reader.BaseStream.Length; //If the checksum tag is found, the checksum will not be included in the calculation
				if (findTag)
				{
					filelenght = reader.BaseStream.Length-(sizeof(ulong)*2);
				}
				long i=0;
				// Sums 8-byte words with wraparound. If the length is not a multiple of 8, the
				// last word is reread from length-8, so some bytes count twice. Example: 20 bytes
				// sums offsets 0, 8, then 12. Files shorter than 8 bytes sum to 0.
				while ((i<filelenght)&&((i+sizeof(ulong)) <= filelenght))
				{
					retVal +=reader.ReadUInt64();
					i+=sizeof(ulong);
					if ((i<filelenght)&&((i+sizeof(ulong)) > filelenght))
					{
						// Moves back so the last read ends exactly at the end of the summed range.
						i = filelenght-sizeof(ulong); //For the last 7 bytes in case the filesize is not dividable by 8
						reader.BaseStream.Position = i;
					}
				}
			}
			return retVal;
		}
	}
	
}
