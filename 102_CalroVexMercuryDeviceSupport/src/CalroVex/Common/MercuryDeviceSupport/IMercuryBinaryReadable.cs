using System;
using System.Linq;
using System.IO;

namespace CalroVex.Common.MercuryDeviceSupport
{
    /// <summary>
    /// Interface to mark binary readable mercury objects.
    /// </summary>
    public interface IMercuryBinaryReadable
    {
        /// <summary>
        /// Parse the data from a binary stream.
        /// </summary>
        /// <param name="reader">Binary stream reader</param>
        /// <param name="instrumentVersion">Version number of the instrument to parse for</param>
        void ReadFromBinary(BinaryReader reader, int instrumentVersion);
    }
}
