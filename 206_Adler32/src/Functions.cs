/*
 * Updates a running Adler-32 checksum with a span of bytes, so consecutive pieces can be fed
 * through repeated calls; the low 16 bits carry the byte sum and the high 16 bits the sum of those
 * sums.
 */
using System;

namespace Adler32
{
    public static class Functions
    {
        /// <summary>
        /// Largest prime below 65536; both sums are reduced modulo it after each chunk.
        /// </summary>
        private const uint DIVISOR = 65521;
        private const long MAX_CHUNK_SIZE = 5552;

        public static unsafe uint AddToChecksum(uint checksum, ReadOnlySpan<byte> buffer)
        {
            // Unpack the two 16-bit sums from the packed state.
            uint a = checksum & 0xFFFF;
            uint b = checksum >> 16;

            fixed (byte* buf = &buffer.GetPinnableReference())
            {
                byte* ptr = buf, end = buf + buffer.Length;
                while (ptr != end)
                {
                    // the maximum number of iterations possible with no int overflow.
                    long actual_size = Math.Min(end - ptr, MAX_CHUNK_SIZE);
                    byte* chunk_end = ptr + actual_size;

                    // unrolled loop: 4 bytes at a time
                    long n = actual_size / 4;
                    while (n-- > 0)
                    {
                        a += *ptr++; b += a;
                        a += *ptr++; b += a;
                        a += *ptr++; b += a;
                        a += *ptr++; b += a;
                    }
                    while (ptr != chunk_end)
                    {
                        a += *ptr++; b += a;
                    }
                    // Reducing after every chunk keeps both sums below 65521 before the next chunk
                    // starts.
                    a %= DIVISOR;
                    b %= DIVISOR;
                }
            }
            // For an empty buffer no reduction runs and the input checksum comes back unchanged.
            return (b << 16) | a;
        }
    }
}
