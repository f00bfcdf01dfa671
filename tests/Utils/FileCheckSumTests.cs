/*
 * Checks that a checksum applied to a file reads back equal to the stored sum, and that flipping
 * the bits of one data byte makes the computed sum differ.
 */
using System.IO;
using CalroVex.Utils;
using Xunit;

namespace CalroVex.Tests.Utils
{
    public class FileCheckSumTests
    {
        [Fact]
        public void AppliedChecksumMatchesUntilTheDataChanges()
        {
            string file = Path.GetTempFileName();
            try
            {
                byte[] data = new byte[21];
                // i * 13 wraps past 255: for example, i = 20 gives 260, which is stored as 4.
                for (int i = 0; i < data.Length; i++) data[i] = (byte)(i * 13);
                File.WriteAllBytes(file, data);

                Assert.True(FileCheckSum.ApplyCheckSum(file));
                ulong sum = FileCheckSum.CheckSumOfFile(file, out ulong stored);
                Assert.NotEqual(0UL, sum);
                Assert.Equal(stored, sum);

                byte[] changed = File.ReadAllBytes(file);
                // Flips every bit of byte 20, the last of the 21 data bytes written.
                changed[20] ^= 0xFF;
                File.WriteAllBytes(file, changed);
                Assert.NotEqual(stored, FileCheckSum.CheckSumOfFile(file, out _));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
