namespace CalroVex.Utils
{
    using System.IO;

    /// <summary>
    ///     class to calculate a checksum of a file and provide a CheckSum utility
    /// </summary>
    public static class FileCheckSum
    {
        #region Constants

        /// <summary>
        ///     The file offset where the checksum value is located from then end of the file
        /// </summary>
        public const long Byteoffsettovalue = 10;

        /// <summary>
        ///     A unique UInt64 value written to a binary file just after the CheckSum value
        /// </summary>
        public const ulong Checksummarker = 18446744073709439625UL;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Appends the checksum value and the checksum marker to the end of the specified file
        /// </summary>
        /// <param name="fileName">
        ///     The file name.
        /// </param>
        /// <returns>
        ///     True if the file exists and the checksum was written, else false
        /// </returns>
        public static bool ApplyCheckSum(string fileName)
        {
            bool rc = false;
            if (File.Exists(fileName))
            {
                ulong existingCheckSum;
                FileStream infile = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                BinaryReader binaryReader = new BinaryReader(infile);

                // The checksum is computed while excluding any checksum already appended, so
                // re-applying replaces the pair with one holding the same value.
                ulong cs = CheckSumOfFile(binaryReader, out existingCheckSum);
                bool hasTrailer = false;
                if (infile.Length >= sizeof(ulong) * 2)
                {
                    infile.Position = infile.Length - sizeof(ulong);
                    hasTrailer = binaryReader.ReadUInt64() == Checksummarker;
                }

                binaryReader.Close();
                infile.Close();

                infile = new FileStream(fileName, FileMode.Open, FileAccess.ReadWrite);
                BinaryWriter binaryWriter = new BinaryWriter(infile);

                // The checksum and marker are appended at the end; an existing pair is overwritten
                // in place.
                binaryWriter.BaseStream.Position = hasTrailer ? binaryWriter.BaseStream.Length - sizeof(ulong) * 2 : binaryWriter.BaseStream.Length;
                binaryWriter.Write(cs);
                binaryWriter.Write(Checksummarker);

                binaryWriter.Close();
                infile.Close();
                rc = true;
            }

            return rc;
        }

        /// <summary>
        ///     Returns a checksum value for the specified file
        /// </summary>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <param name="existingChecksum">
        ///     The existing Check sum stored in the file
        /// </param>
        /// <returns>
        ///     The checksum value<see cref="ulong" />.
        /// </returns>
        public static ulong CheckSumOfFile(string fileName, out ulong existingChecksum)
        {
            ulong retVal = 0;
            existingChecksum = 0;
            // A missing file yields zero for both the checksum and the existing checksum.
            if (File.Exists(fileName))
            {
                FileStream infile = new FileStream(fileName, FileMode.Open, FileAccess.Read);
                BinaryReader binaryReader = new BinaryReader(infile);

                retVal = CheckSumOfFile(binaryReader, out existingChecksum);

                binaryReader.Close();
                infile.Close();
            }

            return retVal;
        }

        /// <summary>
        ///     Returns a checksum value for the specified file
        /// </summary>
        /// <param name="reader">
        /// The reader.
        /// </param>
        /// <param name="existingChecksum">
        ///     The existing check sum.
        /// </param>
        /// <returns>
        /// Check sum over the file specified
        /// </returns>
        public static ulong CheckSumOfFile(BinaryReader reader, out ulong existingChecksum)
        {
            ulong checkSum = 0;
            existingChecksum = 0;
            // An empty stream or a null reader yields zero for both outputs.
            if (reader != null && reader.BaseStream.Length > 0)
            {
                bool containsChecksum = false;

                // check to see if this file contains a checksum - this is true if
                // the marker value is found
                if (reader.BaseStream.Length >= sizeof(ulong) * 2)
                {
                    reader.BaseStream.Position = reader.BaseStream.Length - sizeof(ulong);
                    if (reader.ReadUInt64() == Checksummarker)
                    {
                        containsChecksum = true;

                        // jump to the checksum spot - this is just ahead of the check sum marker
                        reader.BaseStream.Position = reader.BaseStream.Length - sizeof(ulong) * 2;
                        existingChecksum = reader.ReadUInt64();
                    }
                }

                reader.BaseStream.Position = 0;

                long endOfFilePointer = reader.BaseStream.Length;
                if (containsChecksum)
                {
                    // When a marker is found, the trailing 16 bytes are excluded from the sum.
                    endOfFilePointer = reader.BaseStream.Length - sizeof(ulong) * 2;
                }

                long currentFilePointer = 0;

                // Data is summed as little-endian 64-bit words with wrap-around on overflow; data
                // shorter than 8 bytes adds nothing.
                while (currentFilePointer < endOfFilePointer && currentFilePointer + sizeof(ulong) <= endOfFilePointer)
                {
                    checkSum += reader.ReadUInt64();
                    currentFilePointer += sizeof(ulong);

                    // make sure that pointer is valid - step back so the last value ends at the end of the data
                    if (currentFilePointer < endOfFilePointer && currentFilePointer + sizeof(ulong) > endOfFilePointer)
                    {
                        currentFilePointer = endOfFilePointer - sizeof(ulong);
                        reader.BaseStream.Position = currentFilePointer;
                    }
                }
            }

            return checkSum;
        }

        #endregion
    }

    /// <summary>
    ///     Helper class to encapsulate the ScalarID of a plot scalar, plus the string of the value as extracted.
    /// </summary>
    public class ScalarExtracted
    {
        /// <summary>
        ///     Gets or sets ScalarId.
        /// </summary>
        public System.Guid ScalarId
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets Text.
        /// </summary>
        public string Text
        {
            get; set;
        }

        public override string ToString()
        {
            return @"ScalarId=" + this.ScalarId.ToString() + @", Text=" + this.Text;
        }
    }
}
