/*
 * Keeps a running CRC over bytes passed to the Update overloads. Integers are split into bytes by
 * BitConverter, and every path ends in SafeUpdate, which folds the bytes into currentCrcValue
 * under a per-instance lock using a 256-entry table built once for the type. The stored value is
 * inverted before and after each fold, so updating with two pieces gives the same Value as one
 * update over the joined bytes. Reset goes back to zero, which is also the result for no input.
 */
using System;
using System.Linq;

using Immutable2;

using CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Interfaces;

namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Communication.Shared.Classes {
    public class ChecksumCrc32 : IChecksum {
        /// <summary>
        /// Entry i is byte i shifted right eight times, with the constant XORed in whenever the bit
        /// shifted out is 1, so entry 0 stays 0.
        /// </summary>
        public static uint[] MakeCrcTable() {
            uint[] checksumTable = new uint[256];

            for (uint i = 0; i < 256; ++i) {
                uint tempCrc = i;
                for (int j = 8; j > 0; --j) {
                    if ((tempCrc & 1) != 0) {
                        tempCrc = (tempCrc >> 1) ^ 0xEDB88320;
                    }
                    else {
                        tempCrc >>= 1;
                    }
                }

                checksumTable[i] = tempCrc;
            }

            return checksumTable;
        }

        #region Class Members

        private uint currentCrcValue = 0;

        #endregion
        
        #region Public Properties

        public int Value {
            // The uint bits are reinterpreted, so a CRC with its top bit set reads back as a
            // negative int.
            get { return (int) currentCrcValue; }
        }

        #endregion

        #region Public Methods

        public void Reset() {
            currentCrcValue = 0;
        }
        
        public void Update(byte value) {
            SafeUpdate(new byte[] {value});
        }

        /// <summary>
        /// BitConverter follows the host byte order, so the same number can give a different CRC on
        /// a host of the other endianness.
        /// </summary>
        public void Update(short value) {
            SafeUpdate(BitConverter.GetBytes(value));
        }

        public void Update(int value) {
            SafeUpdate(BitConverter.GetBytes(value));
        }

        public void Update(long value) {
            SafeUpdate(BitConverter.GetBytes(value));
        }
        
        public void Update(IImmutableList<byte> buffer) {
            // A null buffer becomes length 0 and leaves the CRC unchanged.
            Update(buffer, 0, buffer?.Count ?? 0);
        }

        public void Update(IImmutableList<byte> buffer, int offset, int length) {
            SafeUpdate(buffer?.ToArray(), offset, length);
        }
        
        #endregion

        #region Private Methods
        
        private void SafeUpdate(byte[] bytes) {
            // An empty array returns early and leaves the CRC unchanged.
            if (bytes == null || bytes.Length == 0) {
                return;
            }

            SafeUpdate(bytes, 0, bytes.Length);
        }

        private void SafeUpdate(byte[] bytes, int offset, int length) {
            // The lock makes the read, fold and store of currentCrcValue one step when several
            // threads update the same instance.
            lock (_lock) {
                currentCrcValue = CalculateByteArrayCrc(_crcTable, currentCrcValue, bytes, offset, length);
            }
        }

        public static uint CalculateByteArrayCrc(uint[] crcTable, uint oldCrcValue, byte[] bytes, int offset, int length) {
            if (bytes == null || bytes.Length == 0) {
                return oldCrcValue;
            }
            
            uint tempCrcTableValue = ~(oldCrcValue);

            // offset and length are not range-checked, so indexes past the end of the array throw.
            for (int i = offset; i < offset + length; i++) {
                // Indexes the table by the low byte of the running value XOR the input byte, then
                // XORs the entry with the running value shifted right by 8.
                tempCrcTableValue = (uint) (crcTable[(int) (tempCrcTableValue ^ bytes[i]) & 0xFF] ^ (tempCrcTableValue >> 8));
            }

            return ~tempCrcTableValue;
        }
        
        private object _lock = new object();

        #endregion

        private static uint[] _crcTable = MakeCrcTable();

    }
}
