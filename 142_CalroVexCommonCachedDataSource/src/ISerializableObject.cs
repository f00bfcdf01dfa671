using System;
using System.IO;

namespace CalroVex.Common.CachedDataSource
{
	/// <summary>
	/// Records are written and read in a fixed binary layout. The span overloads are expected to
	/// work on slices exactly as long as the record size.
	/// </summary>
	public interface ISerializableObject
	{
		/// <summary>
		/// This method serializes the class specified (usually a struct) to its binary nature.
		/// Caller must manage memory; (usually uses the size of the class 
		/// </summary>
		byte[] Serialize();

		void Deserialize(byte[] data);

		void Serialize(BinaryWriter bw);

		void Deserialize(BinaryReader br);

        /// <summary>
        /// Serializes this object to the provided byte array
        /// </summary>
        /// <param name="span">Data to serialize object to and from</param>
        void Serialize(Span<byte> span);

        void Deserialize(ReadOnlySpan<byte> data);

        /// <summary>
        /// Gets the number of bytes this data point takes up when doing a Write() operation on it.
        /// </summary>
        /// <example>if you just wrote TimeSpanStruct and Double64, this should be 8 bytes for the TimeSpan, and 8 bytes for double64.
        /// This is just for binary writep; this is not how many bytes this object will take up in memory.  that requires specific structure padding knowledge that this interface cannot know about
        /// For example TimeSpan and double64 take 8 bytes for ea... but if you created a struct with a double64, and a short... the structure would take up 12 *bytes* in memory (but only write 10 when writing)
		/// (this is because of the 32 bit architecture) where it pads out every 4 bytes.</example>
        int WriteSize { get; }
	}

}
