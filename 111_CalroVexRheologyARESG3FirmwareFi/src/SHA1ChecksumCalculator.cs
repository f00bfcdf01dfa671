/*
 * Computes a 20-byte SHA-1 digest of the whole byte list. The list is copied to an array and
 * hashed by a SHA1Managed instance that is created and disposed on each call, and the digest is
 * returned wrapped as an immutable list.
 */
using System.Linq;
using System.Security.Cryptography;
using Immutable2;

namespace CalroVex.Rheology.ARES.G3.Firmware.FirmwareLink
{
    public class SHA1ChecksumCalculator : IChecksumCalculator
    {
        public IImmutableList<byte> CalculateChecksum(IImmutableList<byte> data)
        {
            using (var cryptoProvider = new SHA1Managed())
            {
                return ImmutableList<byte>.Create(cryptoProvider.ComputeHash(data.ToArray()));
            }
        }
    }
}
