/*
 * Reads one procedure record from a binary stream and checks or writes the seven-uint tail that
 * follows it. The constructor reads a short object id, a version byte, an int body size, the body
 * bytes and a short end marker. Only when the marker equals 1 does it sum the body bytes into
 * SumCheck, save the stream position after the marker and set Valid. WriteTail and CheckTail both
 * seek back to that saved position on the reader's stream.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace CalroVex.AresLink.TartDBWrapper
{
    public class ProcBlob
    {
        private const uint AresG2ProcedureTartWrapper = 0x2b04;
        private const short EndOfObject = 1;
        private const uint EndFill = 0xffffffff;
        /// <summary>
        /// Number of uint words in the tail, so the tail is 28 bytes.
        /// </summary>
        private const int TailSize = 7;

        private int tailPosition;
        private readonly BinaryReader reader;

        public ProcBlob(BinaryReader br)
        {
            Valid = false;
            reader = br;
            ObjId = reader.ReadInt16();
            ProcVersion = reader.ReadByte();
            ProcSize = reader.ReadInt32();
            var buf = reader.ReadBytes(ProcSize);

            short edo = reader.ReadInt16();
            if (edo == EndOfObject)
            {
                SumCheck = 0;
                // The checksum is the plain sum of the body bytes. For example, a body of 1, 2,
                // 250 gives 253.
                for (int ii = 0; ii < ProcSize; ii++) SumCheck += buf[ii];
                tailPosition = (int) br.BaseStream.Position;
                Valid = true;
            }
        }

        /// <summary>
        /// Writes 7 uints (28 bytes) directly after the end marker: marker, tail size, tail
        /// version, body size, checksum and two fill words. Does nothing when the constructor found
        /// no end marker, because tailPosition is then 0.
        /// </summary>
        public void WriteTail()
        {
            if (!Valid)
                return;
            uint tailVersion = 1;
            var itemsWrite = new List<uint>
            {
                 AresG2ProcedureTartWrapper,
                 TailSize,
                 tailVersion,
                 (uint) ProcSize,
                 SumCheck,
                 EndFill,
                 EndFill
            };
            
            reader.BaseStream.Position = tailPosition;
            
            // leaveOpen is true, so disposing the writer leaves the stream open for the reader.
            using (var wr = new BinaryWriter(reader.BaseStream, new UTF8Encoding(), true))
            {
                foreach (var blob in itemsWrite)
                {
                    wr.Write(blob);
                }
            }
        }

        public bool CheckTail()
        {
            if (Valid)
            {
                reader.BaseStream.Position = tailPosition;
                var itemsRead = new List<uint>();
                // Reads the seven tail words, which moves the stream 28 bytes past the tail
                // position.
                for (int ii = 0; ii < TailSize; ii++) itemsRead.Add(reader.ReadUInt32());

                // Only the marker word and the checksum word are compared; the size, version and
                // fill words are not checked.
                if (itemsRead[0] == AresG2ProcedureTartWrapper && itemsRead[4] == SumCheck) return true;
                Trace.WriteLine(" ================ CheckSum FAILED expected: " + SumCheck + " Found: " + itemsRead[4]);
            }

            return false;
        }

        public bool Valid { get; set; }
        public short ObjId { get; set; }
        public byte ProcVersion { get; set; }
        public int ProcSize { get; set; }
        public uint SumCheck { get; set; }
    }
}
