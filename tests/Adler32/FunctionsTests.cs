/*
 * Checks the Adler32 checksum against a known value, and checks that checksumming data in two
 * pieces, seeding the second with the first's result, matches one pass.
 */
using System;
using Xunit;

namespace CalroVex.Tests.Adler32
{
    public class FunctionsTests
    {
        [Fact]
        public void ChecksumOfTextMatchesTheAdler32Definition()
        {
            byte[] data = System.Text.Encoding.ASCII.GetBytes("Wikipedia");
            // Seed 1 is the Adler-32 starting value, with sum A at 1 and sum B at 0.
            Assert.Equal(0x11E60398u, global::Adler32.Functions.AddToChecksum(1, data));
        }

        [Fact]
        public void ChecksumOverChunksEqualsChecksumOverTheWhole()
        {
            // longer than one reduction chunk (5552 bytes), fed in two pieces
            var data = new byte[12000];
            for (int i = 0; i < data.Length; i++) data[i] = (byte)(255 - i % 7);
            uint whole = global::Adler32.Functions.AddToChecksum(1, data);
            // The first piece's checksum seeds the second piece, so both running sums carry across
            // the split at 7001.
            uint first = global::Adler32.Functions.AddToChecksum(1, new ReadOnlySpan<byte>(data, 0, 7001));
            Assert.Equal(whole, global::Adler32.Functions.AddToChecksum(first, new ReadOnlySpan<byte>(data, 7001, data.Length - 7001)));
        }
    }
}
