using System.Collections.Generic;
using System.Text;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen {
    /// <summary>
    /// Fletcher checksum over big-endian blocks of n/16 bytes. The result packs sum2 above sum1.
    /// </summary>
    public class FletcherChecksum {
        /// <summary>
        /// breaks up our input byte array into chunks of size 'blockSize'
        /// returns an enumerable
        /// </summary>
        /// <param name="inputAsBytes"></param>
        /// <param name="blockSize">Size of the hunk being worked with, in bytes</param>
        /// <returns></returns>
        IEnumerable<ulong> Blockify(byte[] inputAsBytes, int blockSize) {
            // Bytes are shifted in most significant first. For example, {1,2,3} with block size 2
            // yields 0x0102 and then 0x03.
            ulong block = 0;
            for (int curByteIndex = 0; curByteIndex < inputAsBytes.Length; curByteIndex++) {
                block = block << 8 | inputAsBytes[curByteIndex];

                // if we are at the end of a block
                // or the input has ended without batching by the request
                if ((curByteIndex + 1) % blockSize == 0 || inputAsBytes.Length == curByteIndex + 1) {
                    yield return block;
                    block = 0;
                }
            }
        }

        /// <summary>
        /// Computes the Fletcher checksum of the input string. Will consume a string and use the ASCII
        /// byte of each character.
        /// </summary>
        /// <param name="inputWord">String to compute checksum over.</param>
        /// <param name="n">Size of checksum in bits.</param>
        /// <returns>n-bit fletcher checksum</returns>
        public ulong GetChecksum(string inputWord, int n) {
            // For n = 16 the block size is 1 and the modulus is 255. For n = 32 they are 2 and
            // 65535.
            int blockSize = n / 16;
            ulong max = (ulong)(System.Math.Pow(2, 8.0 * blockSize) - 1);
            // Characters outside ASCII are encoded as '?' before summing.
            byte[] inputAsBytes = Encoding.ASCII.GetBytes(inputWord);

            ulong sum1 = 0;
            ulong sum2 = 0;

            foreach (ulong block in Blockify(inputAsBytes, blockSize)) {
                sum1 = (sum1 + block) % max;
                sum2 = (sum2 + sum1) % max;
            }
            // Multiplying by max + 1 shifts sum2 past sum1. For example, with n = 16, sum1 = 5 and
            // sum2 = 7, the result is 7 * 256 + 5 = 1797.
            return (sum1 + sum2 * (max + 1UL));
        }


        /// <summary>
        /// Computes the Fletcher checksum of the input byte array.
        /// </summary>
        /// <param name="inputAsBytes">byte array to compute checksum over.</param>
        /// <param name="n">Size of checksum in bits.</param>
        /// <returns>n-bit fletcher checksum</returns>
        public ulong GetChecksum(byte[] inputAsBytes, int n) {
            int blockSize = n / 16;
            // This gives the same modulus as the string overload, so the same bytes produce the
            // same checksum from either overload.
            ulong max = (ulong)(System.Math.Pow(2, 8.0 * blockSize) - 1);

            ulong sum1 = 0UL;
            ulong sum2 = 0UL;

            foreach (ulong block in Blockify(inputAsBytes, blockSize)) {
                sum1 = (sum1 + block) % max;
                sum2 = (sum2 + sum1) % max;
            }

            return (sum1 + sum2 * (max + 1UL));
        }
    }
}
