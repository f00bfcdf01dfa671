using System;
using System.Linq;
using System.IO;

namespace CalroVex.Common.MercuryDeviceSupport
{
    /// <summary>
    /// Interface to mark binary writable mercury objects.
    /// </summary>
    public interface IMercuryBinaryWritable
    {
        /// <summary>
        /// Write the data from a binary stream.
        /// </summary>
        /// <param name="writer">Binary stream writer</param>
        /// <param name="instrumentVersion">Version number of the instrument to write for</param>
        void WriteToBinary(BinaryWriter writer, int instrumentVersion);
    }
}
